/*
 * Tests the options panel opened from the main panel. It covers nickname changes, logout deleting
 * the saved account and token files, and which login controls show for phone and QQ accounts. The
 * QQ case binds the seeded account to an openid by posting through the session's listener at
 * s.Port, then logs in with QQ. Screens are split out and trimmed into whole lines for exact
 * matching.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Xunit;

public class OptionTests
{
	static readonly string[] Options = { "click MainPanel/optionBtn", "wait 0.5" };

	/// <summary>
	/// Lines are trimmed and returned as an array, so Assert.Contains on the result needs a whole
	/// line to match, not a substring.
	/// </summary>
	static string[] Screen(string output, int at)
	{
		return output.Split("> screen")[at].Split('\n').Select(l => l.Trim()).ToArray();
	}

	[Fact]
	public void NicknameChangeRefusesAnEmptiedFieldAndShowsTheNewName()
	{
		using Session s = new Session();
		s.SeedUser("13800000001");
		string output = s.Run(Session.LogIn.Concat(Options).Concat(new[]
		{
			"click modifyNameBtn", "wait 0.5", "type SetModifyNamePanel/input 小", "type SetModifyNamePanel/input", "click SetModifyNamePanel/submitBtn", "wait 0.5", "screen",
			"type SetModifyNamePanel/input 小萌", "click SetModifyNamePanel/submitBtn", "wait 1", "screen",
		}).ToArray());
		// Up to the second typing, no nickname request may be sent: the emptied field is refused
		// before the submit reaches the server.
		Assert.DoesNotContain("modifyNickName", output.Split("> type SetModifyNamePanel/input 小萌")[0]);
		// The refused submit leaves the field empty, so the placeholder label is what shows.
		Assert.Contains("uiLayer/SetModifyNamePanel/input/txtNickName label=\"请输入您的昵称\"", Screen(output, 1));
		Assert.Contains("OnModifyNickNameSucc:result{\"msg\":1}", output);
		Assert.Contains("uiLayer/SetMainPanel/name label=\"小萌\"", Screen(output, 2));
		Assert.DoesNotContain("uiLayer/SetModifyNamePanel", Screen(output, 2));
	}

	[Fact]
	public void LogOutDeletesTheSavedFilesAndTheNextStartAsksToLogIn()
	{
		using Session s = new Session();
		s.SeedUser("13800000001");
		// A token file is written as well, so logout must delete both files.
		File.WriteAllText(s.PersistentFile("qqToken.txt"), "tok,oid1,2099-01-01 00:00:00,dev\n");
		string output = s.Run(Session.LogIn.Concat(Options).Concat(new[] { "click logoutBtn", "wait 0.5", "screen", "screen Main/Avatar" }).ToArray());
		Assert.Contains("uiLayer/LoginPanel/btn3", Screen(output, 1));
		// After logout the main avatar is no longer active.
		Assert.Contains("no active object Main/Avatar", output);
		Assert.False(File.Exists(s.PersistentFile("userInfo.txt")));
		Assert.False(File.Exists(s.PersistentFile("qqToken.txt")));
		// With both files gone, the next start has no saved account, and button 3 opens
		// registration.
		output = s.Run("wait 0.2", "click LoginPanel/btn3", "wait 1", "screen");
		Assert.Contains("uiLayer/PhoneRegPanel", Screen(output, 1));
	}

	[Fact]
	public void PanelShowsTheWayInForAPhoneAndForAQQUser()
	{
		using Session s = new Session();
		string id = s.SeedUser("13800000001");
		string[] phone = Screen(s.Run(Session.LogIn.Concat(Options).Append("screen SetMainPanel").ToArray()), 1);
		Assert.Contains("name label=\"用户0001\"", phone);
		Assert.Contains("version label=\"版本号1.0\"", phone);
		Assert.Contains("phoneTxtLogin", phone);
		Assert.DoesNotContain("phoneCandelBtn", phone);
		Assert.DoesNotContain("QQBtn", phone);

		// the same account bound to QQ and logged in with it
		using (HttpClient http = new HttpClient(new HttpClientHandler { Proxy = new WebProxy("http://127.0.0.1:" + s.Port) }))
		{
			http.PostAsync("http://api.example/moe/api/user/modifyQQ", new FormUrlEncodedContent(new Dictionary<string, string> { ["id"] = id, ["openid"] = "oid1" })).Result.EnsureSuccessStatusCode();
		}
		// Logging in with openid oid1 reaches the same seeded account, now marked as a QQ user.
		string output = s.Run(new[] { "wait 0.2", "click LoginPanel/btn1", "send Main GetTencentOAuthSucc tok,oid1,2099-01-01 00:00:00,dev", "wait 3" }.Concat(Options)
			.Concat(new[] { "screen SetMainPanel", "click logoutBtn", "wait 0.5", "click LoginPanel/btn1" }).ToArray());
		string[] qq = Screen(output, 1);
		Assert.Contains("phoneCandelBtn", qq);
		Assert.DoesNotContain("phoneTxtLogin", qq);
		Assert.DoesNotContain("QQBtn", qq);
		// logged out, the QQ button asks the phone for a token again
		Assert.Equal(2, output.Split("native: _GetQQOAuth").Length - 1);
	}
}
