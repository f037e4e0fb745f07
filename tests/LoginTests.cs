/*
 * Covers the login panel's three ways in: registering a new phone, phone login from a saved
 * account or from the phone login panel, and QQ login with a token that is saved for later. Each
 * test drives a Session, reads the native and model log lines, and checks the last screen and the
 * files left in the persistent folder. userInfo.txt is one comma-separated line of id, nickname,
 * password, openid, phone and device id.
 */
using System.IO;
using Xunit;

public class LoginTests
{
	/// <summary>
	/// The slice starts at the last "&gt; screen" marker, so checks see only the final state. If no
	/// marker exists, LastIndexOf returns -1 and Substring throws.
	/// </summary>
	static string LastScreen(string output)
	{
		return output.Substring(output.LastIndexOf("> screen"));
	}

	/// <summary>
	/// Logged in means the version panel is up and neither the login nor the registration panel is.
	/// </summary>
	static void AssertLoggedIn(string output)
	{
		string screen = LastScreen(output);
		Assert.Contains("uiLayer/VersionPanel", screen);
		Assert.DoesNotContain("LoginPanel", screen);
		Assert.DoesNotContain("PhoneRegPanel", screen);
	}

	[Fact]
	public void RegistersANewPhone()
	{
		using Session s = new Session();
		string output = s.Run("wait 0.2", "click LoginPanel/btn3", "wait 0.5",
			"type PhoneRegPanel/phone 13900000001", "type PhoneRegPanel/pwd abc", "type PhoneRegPanel/pwd2 abc",
			"click PhoneRegPanel/sub_btn", "send Main GetCurrentDeviceIDSucc dev1", "wait 1", "screen");
		Assert.Contains("native: _GetCurrentDeviceID", output);
		Assert.Contains("UserModel -> RegUserInfo", output);
		AssertLoggedIn(output);
		Assert.Matches("^\\d+,用户0001,abc,,13900000001,dev1", File.ReadAllText(s.PersistentFile("userInfo.txt")));
	}

	[Fact]
	public void LogsInFromTheSavedAccount()
	{
		using Session s = new Session();
		string id = s.SeedUser("13800000001");
		// The saved line has an empty id and nickname. A successful login fills both back in, as
		// the StartsWith check shows.
		File.WriteAllText(s.PersistentFile("userInfo.txt"), ",,123456,,13800000001,\n");
		string output = s.Run("wait 0.2", "click LoginPanel/btn3", "wait 1", "screen");
		Assert.Contains("OnUserPhoneLoginSucc", output);
		AssertLoggedIn(output);
		Assert.StartsWith(id + ",用户0001,123456,,13800000001,dev", File.ReadAllText(s.PersistentFile("userInfo.txt")));
	}

	[Fact]
	public void LogsInThroughThePhoneLoginPanel()
	{
		using Session s = new Session();
		s.SeedUser("13800000001");
		// With no saved account, button 3 opens the registration panel instead of logging in.
		File.Delete(s.PersistentFile("userInfo.txt"));
		string output = s.Run("wait 0.2", "click LoginPanel/btn3", "wait 0.5", "click PhoneRegPanel/login_btn", "wait 0.5",
			"type PhoneLoginPanel/phone 13800000001", "type PhoneLoginPanel/pwd 123456", "click PhoneLoginPanel/sub_btn", "wait 1", "screen");
		AssertLoggedIn(output);
		Assert.DoesNotContain("PhoneLoginPanel", LastScreen(output));
		Assert.Contains("13800000001", File.ReadAllText(s.PersistentFile("userInfo.txt")));
	}

	[Fact]
	public void LogsInWithQQThenFromTheSavedToken()
	{
		using Session s = new Session();
		// The OAuth reply is token, openid, expiry and device, comma-separated. It is stored
		// unchanged in qqToken.txt.
		string output = s.Run("wait 0.2", "click LoginPanel/btn1", "send Main GetTencentOAuthSucc token,openid,2030-01-01,dev1", "wait 1", "screen");
		Assert.Contains("native: _GetQQOAuth", output);
		AssertLoggedIn(output);
		Assert.Equal("token,openid,2030-01-01,dev1", File.ReadAllText(s.PersistentFile("qqToken.txt")).Trim());
		Assert.Matches("^\\d+,QQ用户,,openid,,dev1", File.ReadAllText(s.PersistentFile("userInfo.txt")));

		// The second start finds the saved token, so no native OAuth request is made.
		output = s.Run("wait 0.2", "click LoginPanel/btn1", "wait 1", "screen");
		Assert.DoesNotContain("_GetQQOAuth", output);
		Assert.Contains("UserModel -> OnQQLoginSucc", output);
		AssertLoggedIn(output);
	}

	[Fact]
	public void RefusesBadInputAndWrongPassword()
	{
		using Session s = new Session();
		s.SeedUser("13800000001");
		File.Delete(s.PersistentFile("userInfo.txt"));
		// In order: a ten-digit phone is refused, mismatched passwords are refused, and matching
		// ones submit an already seeded phone. After that, a login with the wrong password is
		// tried.
		string output = s.Run("wait 0.2", "click LoginPanel/btn3", "wait 0.5",
			"type PhoneRegPanel/phone 1380000000", "click PhoneRegPanel/sub_btn",
			"type PhoneRegPanel/phone 13800000001", "type PhoneRegPanel/pwd abc", "type PhoneRegPanel/pwd2 abd", "click PhoneRegPanel/sub_btn",
			"type PhoneRegPanel/pwd2 abc", "click PhoneRegPanel/sub_btn", "send Main GetCurrentDeviceIDSucc dev1", "wait 1", "screen",
			"click PhoneRegPanel/login_btn", "wait 0.5",
			"type PhoneLoginPanel/phone 13800000001", "type PhoneLoginPanel/pwd wrong", "click PhoneLoginPanel/sub_btn", "wait 1", "screen");
		Assert.Contains("native: _ShowAlertMsg 您的手机号输入有误 我知道了", output);
		Assert.Contains("native: _ShowAlertMsg 您的输入的密码有误 我知道了", output);
		Assert.Contains("UserModel -> OnRegUserInfoSucc", output);
		Assert.Contains("uiLayer/PhoneRegPanel/sub_btn", output);
		Assert.Contains("{\"msg\":4}", output);
		Assert.DoesNotContain("OnUserPhoneLoginSucc", output);
		Assert.Contains("uiLayer/PhoneLoginPanel/sub_btn", LastScreen(output));
		// No step succeeded, so no account file may be written.
		Assert.False(File.Exists(s.PersistentFile("userInfo.txt")));
	}
}
