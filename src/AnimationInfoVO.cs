/// <summary>
/// One expression animation of the animation config.
/// </summary>
public class AnimationInfoVO
{
	public string id = string.Empty;
	public string desc = string.Empty;
	public string step = string.Empty;
}
