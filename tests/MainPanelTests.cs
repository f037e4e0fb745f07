/*
 * Checks the main panel after login. It covers the seeded user's avatar and parts, the touch
 * reaction, and the friend button opening the friend list. A user without a skin is sent to the
 * pinch panel instead. The last test feeds the listen, stop and play callbacks with a generated
 * WAV file, then checks that the avatar's actions and the recorder calls happen in order while the
 * clip plays.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

public class MainPanelTests
{
	[Fact]
	public void AfterLoginTheMainPanelShowsTheUsersAvatarAndItsButtonsOpenPanels()
	{
		using Session s = new Session();
		s.SeedUser("13800000001");
		// Tapping the avatar plays a touch action, and opening the friend list stops the Tom
		// feature started on entry.
		string output = s.Run(Session.LogIn.Concat(new[] { "screen", "screen Main", "click Main/Avatar", "click MainPanel/friendBtn", "wait 1", "screen" }).ToArray());
		Assert.Contains("native: _StartTom", output);
		Assert.Contains("Avatar/nickname text=\"用户0001\"", output);
		Assert.Contains("Avatar/toufa_nv sprite=-/toufa_color_1", output);
		Assert.Contains("Avatar/toufa_nv/toufa_nv_1", output);
		Assert.DoesNotContain("Avatar/toufa_nan", output);
		Assert.Contains("Avatar -> PlayAction: nv_touch_", output);
		Assert.Contains("native: _StopTom", output);
		Assert.Contains("uiLayer/FriendListPanel", output);
	}

	[Fact]
	public void ANewcomerWithoutASkinLandsInThePinchPanel()
	{
		using Session s = new Session();
		// withSkin: false seeds the account without a skin, which makes login land in the pinch
		// panel.
		s.SeedUser("13800000001", withSkin: false);
		string output = s.Run(Session.LogIn.Concat(new[] { "screen", "screen Main" }).ToArray());
		Assert.Contains("uiLayer/PinchPanel/NewB2Mask1", output);
		Assert.Contains("PinchPanel/tab_nv toggle=on", output);
		Assert.Contains("Avatar/toufa_nv/toufa_nv_1", output);
		Assert.DoesNotContain("uiLayer/MainPanel", output);
		Assert.DoesNotContain("_StartTom", output);
	}

	[Fact]
	public void TomListensThenSpeaksAndRecordsWhileTheClipPlays()
	{
		using Session s = new Session();
		s.SeedUser("13800000001");
		string wav = s.PersistentFile("tom.wav");
		// The header is 44 bytes. Under the WAV layout, offset 28 is the byte rate and offset 40
		// the data size; both are 16000, so the 16000 data bytes play for one second.
		byte[] head = new byte[44];
		"RIFF"u8.CopyTo(head); "WAVEfmt "u8.CopyTo(head.AsSpan(8)); "data"u8.CopyTo(head.AsSpan(36));
		BitConverter.GetBytes(16000).CopyTo(head, 28);
		BitConverter.GetBytes(16000).CopyTo(head, 40);
		File.WriteAllBytes(wav, head.Concat(new byte[16000]).ToArray());
		string output = s.Run(Session.LogIn.Concat(new[] { "send Main TomStartListen x", "send Main TomStopListen x", "send Main TomStartPlay " + wav, "wait 0.6", "screen", "wait 1.5", "screen" }).ToArray());
		string tom = output.Substring(output.IndexOf("> send Main TomStartListen"));
		int at = 0;
		// Each search starts where the previous step was found, so the steps must occur in this
		// order, not merely all appear.
		foreach (string step in new[] { "nv_listen", "nv_daiji", "native: _StartRecorder", "nv_speak", "MainPanel/recordMark", "native: _PlayTomEnd" })
			Assert.True((at = tom.IndexOf(step, at)) >= 0, step);
		// The final screen comes after the one-second clip has ended, so the record mark must be
		// gone by then.
		Assert.DoesNotContain("recordMark", tom.Substring(tom.LastIndexOf("> screen")));
	}
}
