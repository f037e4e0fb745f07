/*
 * Checks the iOS build step that patches an Xcode project's Info.plist. One test runs the
 * program's assembly in a child dotnet process with batch-mode arguments naming the build method
 * and a folder. It then parses the plist to confirm existing keys were kept and the query schemes
 * and transport settings were added. The other calls the patch directly with a non-iOS target and
 * expects the file unchanged.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using Claunia.PropertyList;
using UnityEditor;
using Xunit;

public class IOSBuildTests
{
	const string Kept = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><plist version=\"1.0\"><dict><key>CFBundleName</key><string>Kept</string></dict></plist>";

	/// <summary>
	/// Each call makes a new uniquely named temp folder whose Info.plist holds only CFBundleName,
	/// so the tests can see whether existing keys survive.
	/// </summary>
	static string Folder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "xcode-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "Info.plist"), Kept);
		return dir;
	}

	[Fact]
	public void BatchModeBuildPatchesTheInfoPlist()
	{
		string dir = Folder();
		ProcessStartInfo si = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
		// The assembly is found beside Player's assembly. The flags and the method name come next,
		// and the folder is the last argument.
		foreach (string a in new[] { Path.Combine(Path.GetDirectoryName(typeof(Player).Assembly.Location), "Example.dll"), "-batchmode", "-quit", "-executeMethod", "iOSBuid.Start", dir })
			si.ArgumentList.Add(a);
		using (Process p = Process.Start(si))
		{
			// Reading standard output to the end before waiting keeps the child from stalling on a
			// full output pipe.
			p.StandardOutput.ReadToEnd();
			p.WaitForExit();
		}
		NSDictionary root = (NSDictionary)PropertyListParser.Parse(new FileInfo(Path.Combine(dir, "Info.plist")));
		Assert.Equal("Kept", root["CFBundleName"].ToString());
		// The schemes must appear in exactly this order.
		Assert.Equal(new[] { "sinaweibohdsso", "sinaweibo", "mqq", "wtloginmqq2", "weixin", "wechat" }, ((NSArray)root["LSApplicationQueriesSchemes"]).Select(o => o.ToString()));
		Assert.True(((NSNumber)root["CADisableMinimumFrameDurationOnPhone"]).ToBool());
		NSDictionary ats = (NSDictionary)root["NSAppTransportSecurity"];
		Assert.True(((NSNumber)ats["NSAllowsArbitraryLoads"]).ToBool());
		Assert.True(((NSNumber)ats["NSAllowsArbitraryLoadsirWebContent"]).ToBool());
	}

	[Fact]
	public void AnotherTargetLeavesThePlistAlone()
	{
		string dir = Folder();
		// Android is not the iOS target, so the file must stay identical to what Folder wrote.
		iOSBuid.ChangeXcodePlist(BuildTarget.Android, dir);
		Assert.Equal(Kept, File.ReadAllText(Path.Combine(dir, "Info.plist")));
	}
}
