/*
 * Logs a seeded user in twice within one session and checks the version update: the first run must
 * copy every source version file into persistent storage with matching text and reach the main
 * screen, and the second must reach it without downloading anything.
 */
using System.IO;
using System.Linq;
using Xunit;

public class VersionTests
{
	[Fact]
	public void FirstUpdateLoadsEverythingAndASecondDownloadsNothing()
	{
		using Session s = new Session();
		s.SeedUser("13800000001");
		string first = s.Run(Session.LogIn.Concat(new[] { "screen", "screen Main" }).ToArray());
		string src = Path.Combine(Session.Root, "src", "version");
		string got = s.PersistentFile("version");
		Assert.Equal(File.ReadAllText(Path.Combine(src, "config.csv")), File.ReadAllText(Path.Combine(got, "config.csv")));
		Assert.Equal(File.ReadAllText(Path.Combine(src, "bundle.csv")), File.ReadAllText(Path.Combine(got, "bundle.csv")));
		foreach (string f in Directory.GetFiles(Path.Combine(src, "config")))
			Assert.Equal(File.ReadAllText(f), File.ReadAllText(Path.Combine(got, "config", Path.GetFileName(f))));
		foreach (string f in Directory.GetFiles(Path.Combine(src, "bundle")))
			Assert.Equal(File.ReadAllText(f), File.ReadAllText(Path.Combine(got, "bundle", Path.GetFileNameWithoutExtension(f) + ".assetbundle")));
		Assert.Contains("uiLayer/MainPanel", first);
		Assert.Contains("Avatar/tou/tou_1", first);
		Assert.Contains("Avatar -> PlayAction: nv_daiji", first);

		// Runs again in the same session, after the first update has completed.
		string second = s.Run(Session.LogIn.Concat(new[] { "screen" }).ToArray());
		Assert.DoesNotContain("Download", second);
		Assert.Contains("uiLayer/MainPanel", second);
	}
}
