/*
 * Runs a session briefly, then checks its output shows the init and login-panel commands and the
 * login panel's buttons.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void StartSceneShowsTheLoginPanel()
	{
		using Session s = new Session();
		string output = s.Run("wait 0.2", "screen");
		Assert.Contains("AppInitCommand -> Execute", output);
		Assert.Contains("ShowLoginPanelCommand -> Execute", output);
		Assert.Contains("uiLayer/LoginPanel/btn1", output);
		Assert.Contains("uiLayer/LoginPanel/btn3", output);
	}
}
