using System.Collections.Generic;

/// <summary>
/// One expression animation of the animation config: step + 1 frames over totalTime seconds, and
/// the timeline of expressions the animation timeline config gives it.
/// </summary>
public class AnimationInfoVO
{
	public string id = string.Empty;
	public string desc = string.Empty;
	public string step = string.Empty;
	public string totalTime = string.Empty;
	public List<AnimationTimeLineVO> timeLine = new List<AnimationTimeLineVO>();

	public void parse(string[] str)
	{
		id = str[0];
		desc = str[1];
		step = str[2];
		totalTime = str[3];
	}
}
