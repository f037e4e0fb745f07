/*
 * Tests the moe photo panel reached through the first friend's interaction button. The avatar
 * chosen in the choice panel is shown on the card and used to draw photos. A drawn photo or the
 * captured card is saved through a native call with its rectangle, and the result is handed to the
 * share buttons. Skin ids are read from the server JSON in the log and compared with the ids the
 * photo manager reports drawing with.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class MoePhotoTests
{
	// the first friend's HUDONG: the star 萌星阿喵
	static readonly string[] HuDong = { "click MainPanel/friendBtn", "wait 1", "click FriendItem/hd_btn", "wait 1" };

	/// <summary>
	/// Run seeds the user itself, so each test only creates the session.
	/// </summary>
	static string Run(Session s, params string[] commands)
	{
		s.SeedUser("13800000001");
		return s.Run(Session.LogIn.Concat(HuDong).Concat(commands).ToArray());
	}

	static string SavedPng(string output, string size)
	{
		// size "WxH" becomes the rectangle 0&0&W&H, and group 1 is the saved file's path.
		Match m = Regex.Match(output, @"native: _SavePhotoByPathWithRect (\S+) 0&0&" + size.Replace("x", "&"));
		Assert.True(m.Success, output);
		string path = m.Groups[1].Value;
		Assert.True(new FileInfo(path).Length > 0);
		// The WeChat buttons send the file with 0 and then 1, and the QQ button sends it with 0.
		Assert.Contains("native: _SendMediaContent " + path + " 0", output);
		Assert.Contains("native: _SendMediaContent " + path + " 1", output);
		Assert.Contains("native: _SendEmoticonQQMessage " + path + " 0", output);
		return path;
	}

	[Fact]
	public void ChosenAvatarGoesOnTheCardAndIntoThePhoto()
	{
		using Session s = new Session();
		// 萌星阿汪 is chosen and a row tapped before her skin arrives, then again after; then the user himself
		string output = Run(s, "screen MoePhotoPanel/card", "click MoePhotoPanel/avatarBtn", "wait 1", "screen AvatarChoicePanel/table",
			"click AvatarChoicePanel/table/AvatarChoiceElement#2", "click MoePhotoPanel/table/1", "wait 1", "click MoePhotoPanel/table/1", "wait 1",
			"click SaveSharePanel/backBtn", "wait 1", "click MoePhotoPanel/avatarBtn", "wait 1",
			"click AvatarChoicePanel/table/AvatarChoiceElement", "wait 1", "screen MoePhotoPanel/card", "click MoePhotoPanel/table/1", "wait 1",
			"click SaveSharePanel/backBtn", "wait 1", "click MoePhotoPanel/avatarBtn", "wait 1", "click AvatarChoicePanel/addFriendBtn", "wait 1", "screen");
		// screens[1] is the card with the star, screens[2] the choice table with the user before
		// both stars, screens[3] the card after choosing the user, and screens[4] the add-friend
		// panel.
		string[] screens = output.Split("> screen");
		Assert.Contains("nickname label=\"萌星阿喵\"", screens[1]);
		Assert.Matches("用户0001(.|\n)*萌星阿喵(.|\n)*萌星阿汪", screens[2]);
		Assert.Contains("nickname label=\"用户0001\"", screens[3]);
		Assert.Contains("uiLayer/FriendAddPanel", screens[4]);
		string friend = Regex.Match(output, "\"name\":\"萌星阿汪\",\"phone\":\"\",\"skinid\":\"(\\d+)\"").Groups[1].Value;
		string self = Regex.Match(output, "\"skininfo\":\\{\"id\":\"(\\d+)\"").Groups[1].Value;
		// Exactly two draws are expected: the second star's and then the user's. The tap made
		// before her skin arrived must draw nothing.
		Assert.Equal(new[] { friend, self }, Regex.Matches(output, "PhotoManager -> photo 1 drawn with skin (\\d+)").Select(m => m.Groups[1].Value));
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void PhotoIsDrawnWithTheFriendWrittenAndHandedToThePhone()
	{
		using Session s = new Session();
		string output = Run(s, "click MoePhotoPanel/table/2", "wait 1", "screen SaveSharePanel", "click wxBtn", "click pyqBtn", "click qqBtn");
		string skin = Regex.Match(output, "\"name\":\"萌星阿喵\",\"phone\":\"\",\"skinid\":\"(\\d+)\"").Groups[1].Value;
		Assert.Contains("PhotoManager -> photo 2 drawn with skin " + skin, output);
		Assert.Contains("photo/tf label=\"一起过生日\"", output);
		Assert.Contains("photo/texture texture=600x600", output);
		SavedPng(output, "598x598");
	}

	[Fact]
	public void CardIsCapturedScaledAndSaved()
	{
		using Session s = new Session();
		string output = Run(s, "click MoePhotoPanel/cardBtn", "wait 1", "screen SaveSharePanel", "click wxBtn", "click pyqBtn", "click qqBtn");
		Assert.Contains("card texture=600x300 scale=1x0.5", output);
		byte[] png = File.ReadAllBytes(SavedPng(output, "600x300"));
		// Bytes 22 and 23 are the low half of the PNG IHDR height, so the saved card must be 300
		// pixels tall.
		Assert.Equal(300, png[22] << 8 | png[23]);
	}
}
