/*
 * Plays the first animation from the animation panel and reads the frame log lines, the native GIF
 * save call and the share panel. A second test answers the GIF-saved callback with several hashes.
 * It checks that only the hash matching this panel's save clears the waiting mask. Output is cut
 * on "> screen" markers to look at the state after each answer.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class AnimationTests
{
	static readonly string[] PlayFirst = { "click MainPanel/animationBtn", "wait 0.5", "click Table/AnimationElement", "wait 1", "screen" };

	[Fact]
	public void PlayedAnimationHasStepPlusOneFramesWithTheTimelinesExpressions()
	{
		using Session s = new Session();
		s.SeedUser("13800000001");
		string output = s.Run(Session.LogIn.Concat(PlayFirst).ToArray());

		// animation 1 is 5 steps over 3 s: six frames 0.5 s apart; the smile comes at 0, the eyes at 1
		string[] frames = Regex.Matches(output, @"AnimationFactory 1 frame .*").Select(m => m.Value.Trim()).ToArray();
		Assert.Equal(new[]
		{
			"AnimationFactory 1 frame 0 at 0: zui=zui_xiao",
			"AnimationFactory 1 frame 1 at 0.5: zui=zui_xiao",
			"AnimationFactory 1 frame 2 at 1: zui=zui_xiao yanjing=yanjing_xiao",
			"AnimationFactory 1 frame 3 at 1.5: zui=zui_xiao yanjing=yanjing_xiao",
			"AnimationFactory 1 frame 4 at 2: zui=zui_xiao yanjing=yanjing_xiao",
			"AnimationFactory 1 frame 5 at 2.5: zui=zui_xiao yanjing=yanjing_xiao",
		}, frames);
		// Group 1 is the path prefix and group 2 the hash. The count 6 and the delay 0.500 follow
		// from six frames 0.5 s apart.
		Match gif = Regex.Match(output, @"native: _SaveGifByPathAndHashAndCountAndDelay (\S+) (\d+) 6 0.500");
		Assert.True(gif.Success, output);
		for (int i = 0; i < 6; i++)
		{
			// Each frame is written as prefix + hash + index + ".png". For example, index 5 gives
			// the sixth file.
			Assert.True(File.Exists(gif.Groups[1].Value + gif.Groups[2].Value + i + ".png"));
		}
		Assert.Contains("AnimationSharePanel/texture texture=240x240", output);
		Assert.Contains("AnimationSharePanel/label label=\"微笑\"", output);
	}

	[Fact]
	public void OnlyTheGifOfThisPanelsHashHidesTheMask()
	{
		using Session s = new Session();
		s.SeedUser("13800000001");
		// The hash is the second the frames are saved: answer for every second the run may reach.
		long now = ShotManager.UnixTimeStampNow();
		// Sixty answers cover one per second from now on. Only the one equal to the hash taken
		// when the frames were saved can match.
		string[] answers = Enumerable.Range(0, 60).Select(i => "send Main SaveGifSucc /gif/" + (now + i) + ".gif").ToArray();
		string output = s.Run(Session.LogIn.Concat(PlayFirst)
			.Concat(new[] { "send Main SaveGifSucc /gif/1.gif", "screen" }).Concat(answers).Append("screen").ToArray());

		// screens[1] is the PlayFirst screen, screens[2] follows the mismatched answer and
		// screens[3] follows the sweep of hashes.
		string[] screens = output.Split("> screen");
		Assert.Contains("AnimationSharePanel/apiMask", screens[2]);
		Assert.DoesNotContain("AnimationSharePanel/apiMask", screens[3]);
	}
}
