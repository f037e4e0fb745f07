/*
 * Exercises the AR panel through a scripted Session. Each test seeds one user and logs in. It then
 * summons the first star friend from the friend list and appends its own commands. The combined
 * text log is split on a command marker, so each assertion sees only what followed one step. The
 * target's tracking status is pushed with send commands. Recording depends on the platform and
 * reported version that the test writes into the session environment.
 */
using System.IO;
using System.Linq;
using Xunit;

public class ARTests
{
	// The seeded user summons the first star friend (萌星阿喵, a boy with body 2) from the friend list.
	static readonly string[] Summon = { "click MainPanel/friendBtn", "wait 1", "click FriendItem/zh_btn", "wait 3" };

	static string Run(Session s, params string[] commands)
	{
		// The shared login steps always come first and the summon steps follow them, so every test
		// starts on the AR panel with the star friend loaded for the seeded user.
		return s.Run(Session.LogIn.Concat(Summon).Concat(commands).ToArray());
	}

	[Fact]
	public void FoundTargetShowsTheFriendsAvatarWinkingAndLostTakesItAway()
	{
		using Session s = new Session();
		s.SeedUser("13800000001");
		string[] parts = Run(s, "screen ARPanel", "screen AR", "send ImageTarget SetStatus TRACKED", "wait 0.5", "screen ARPanel", "screen ImageTarget",
			"send ImageTarget SetStatus NOT_FOUND", "wait 0.5", "screen ARPanel", "screen ImageTarget", "click ARActionElement").Split("> send ImageTarget SetStatus ");
		Assert.Contains("maskView", parts[0]);
		Assert.Contains("nameMask/tf text=\"萌星阿喵\"", parts[0]);
		Assert.Contains("native: _StartTom", parts[1]);
		Assert.DoesNotContain("maskView", parts[1]);
		Assert.Contains("avatarObject/Avatar/shenti_nan/shenti_nan_2", parts[1]);
		// the girl user's summoned boy winks with his own clip
		Assert.Contains("Avatar -> PlayAction: nan_wink", parts[1]);
		Assert.Contains("native: _StopTom", parts[2]);
		Assert.Contains("maskView", parts[2]);
		Assert.DoesNotContain("avatarObject/Avatar", parts[2]);
		// After the target is lost, tapping the action element must not raise an exception even
		// though no avatar is shown.
		Assert.DoesNotContain("Exception", parts[2]);
	}

	[Fact]
	public void RecordNeedsVersion18AndTogglesWithARunningTime()
	{
		using Session s = new Session();
		s.SeedUser("13800000001");
		s.Env["UNITY_PLATFORM"] = "Android";
		// A reported version of 17 is below the accepted level, so the record button only raises
		// the alert and never starts capture.
		s.Env["ANDROID__GetVersion"] = "17";
		string output = Run(s, "click recordBtn", "screen ARPanel");
		Assert.Contains("android: _ShowAlertMsg  对不起！系统版本过低，暂无法使用", output);
		Assert.DoesNotContain("capture: start", output);
		Assert.DoesNotContain("recordImg", output);

		// The same session is rerun with version 19. parts[1] spans the running recording: after
		// two seconds its label reads 00:02, and a shot tapped while recording takes no
		// screenshot. parts[2] follows the second tap, which stops it.
		s.Env["ANDROID__GetVersion"] = "19";
		string[] parts = Run(s, "click recordBtn", "wait 2", "screen ARPanel", "click ShotBtn", "click recordBtn", "screen ARPanel").Split("> click recordBtn");
		Assert.Contains("capture: start", parts[1]);
		Assert.Contains("recordImg/recordTimeLabel label=\"00:02\"", parts[1]);
		Assert.DoesNotContain("CaptureScreenShot", parts[1]);
		Assert.Contains("capture: stop", parts[2]);
		Assert.Contains("android: _ShowAlertMsg  录像已保存到相簿中", parts[2]);
		Assert.DoesNotContain("recordImg", parts[2]);
	}

	[Fact]
	public void ShotHandsTheScreenWithoutTheBarsToThePhone()
	{
		using Session s = new Session();
		s.SeedUser("13800000001");
		string output = Run(s, "click ShotBtn", "wait 0.5");
		// The third space-separated field of the native line is the saved file's path, and the
		// rectangle ends the line.
		string line = output.Split('\n').First(l => l.StartsWith("native: _SavePhotoByPathWithRect"));
		Assert.EndsWith(".png 0&114&640&786", line.Trim());
		Assert.True(File.Exists(line.Split(' ')[2]));
	}
}
