/*
 * Covers the face-matching flow from the pinch panel. A photo is written into the session's
 * persistent folder and its path is sent back as the phone's reply. The server's match then either
 * fills the face detector panel or sends the user back to the pinch panel. Assertions that concern
 * the chosen skin read only the output after the ok tap.
 */
using System.IO;
using System.Linq;
using Xunit;

public class FaceDetectorTests
{
	/// <summary>
	/// Match seeds the user itself, so callers only create the session and pass the photo bytes and
	/// any follow-up commands.
	/// </summary>
	static string Match(Session s, byte[] photo, params string[] then)
	{
		s.SeedUser("13800000001");
		string path = s.PersistentFile("face.jpg");
		File.WriteAllBytes(path, photo);
		return s.Run(Session.LogIn.Concat(new[] { "click pinchBtn", "wait 1", "click photoBtn", "send Main FaceDetectorSucc " + path, "wait 1" }).Concat(then).ToArray());
	}

	[Fact]
	public void AMatchFillsFourElementsAndOkShowsTheChosenSkin()
	{
		using Session s = new Session();
		// This short byte array is the photo the server is expected to match.
		byte[] jpeg = { 0xFF, 0xD8, 0xFF, 0xC0, 0, 11, 8, 0, 160, 0, 120, 1, 1, 0x11, 0, 0xFF, 0xD9 };
		string output = Match(s, jpeg, "screen FaceDetectorPanel", "click element3", "click okBtn", "wait 1.5", "screen PinchPanel", "screen Main");
		Assert.Contains("native: _FaceDetector", output);
		Assert.Contains("Avatar -> PlayAction: nv_pose", output);
		Assert.Contains("element1 toggle=on", output);
		for (int i = 1; i <= 4; i++)
			Assert.Contains("element" + i + "/avatarTexture texture=256x256", output);
		// Cutting at the ok tap keeps the choice-dependent checks on the applied skin, not on the
		// earlier previews.
		string after = output.Substring(output.IndexOf("> click okBtn"));
		Assert.Contains("tab_nan toggle=on", after);
		Assert.Contains("Avatar/toufa_nan/toufa_nan_3", after);
		Assert.Contains("Avatar/maozi/maozi_1", after);
	}

	[Fact]
	public void APhotoTheServerCannotTakeReturnsToThePinchPanel()
	{
		using Session s = new Session();
		// An empty photo gets a result of msg 6, and the face detector panel closes.
		string output = Match(s, new byte[0], "screen");
		Assert.Contains("OnGetMatchSkinSucc -> result: {\"msg\":6}", output);
		string screen = output.Substring(output.LastIndexOf("> screen"));
		Assert.DoesNotContain("FaceDetectorPanel", screen);
		Assert.Contains("uiLayer/PinchPanel/photoBtn", screen);
	}
}
