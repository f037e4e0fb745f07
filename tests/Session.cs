using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

/// <summary>
/// Runs the program as a user does: the example's start scene and player in a process of its own,
/// with typed commands, a fresh persistent folder and the server stand-in behind http_proxy.
/// </summary>
public sealed class Session : IDisposable
{
	public static readonly string Root = FindRoot();
	static readonly string Config = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
	Process server;
	public int Port;
	public string Persistent = Path.Combine(Path.GetTempPath(), "avatartool-test-" + Guid.NewGuid().ToString("N"));
	public Dictionary<string, string> Env = new Dictionary<string, string>();

	static string FindRoot()
	{
		DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory);
		while (!File.Exists(Path.Combine(d.FullName, "AvatarTool.slnx"))) d = d.Parent;
		return d.FullName;
	}

	static string Bin(string project, string dll) { return Path.Combine(Root, project, "bin", Config, "net10.0", dll); }

	public Session()
	{
		Directory.CreateDirectory(Persistent);
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		Port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		ProcessStartInfo si = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
		si.ArgumentList.Add(Bin("stubs/Server", "Server.dll"));
		si.ArgumentList.Add("--port"); si.ArgumentList.Add(Port.ToString());
		si.ArgumentList.Add("--content"); si.ArgumentList.Add(Path.Combine(Root, "src", "version"));
		server = Process.Start(si);
		string line;
		while ((line = server.StandardOutput.ReadLine()) != null && !line.Contains("listening")) { }
		System.Threading.Tasks.Task.Run(() => server.StandardOutput.ReadToEnd());
	}

	/// <summary>Starts the program, types the commands (quit is added) and returns all it printed.</summary>
	public string Run(params string[] commands)
	{
		ProcessStartInfo si = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
		si.ArgumentList.Add(Bin("example", "Example.dll"));
		si.Environment["UNITY_PERSISTENT_DATA_PATH"] = Persistent;
		si.Environment["UNITY_DATA_PATH"] = Path.Combine(Root, "src");
		si.Environment["http_proxy"] = "http://127.0.0.1:" + Port;
		foreach (KeyValuePair<string, string> kv in Env) si.Environment[kv.Key] = kv.Value;
		using Process p = Process.Start(si);
		System.Threading.Tasks.Task<string> output = p.StandardOutput.ReadToEndAsync();
		foreach (string c in commands.Append("quit")) p.StandardInput.WriteLine(c);
		p.StandardInput.Close();
		Assert.True(p.WaitForExit(120000), "the program did not quit");
		return output.Result;
	}

	/// <summary>
	/// A user registered on the server stand-in (with a saved skin when asked) whose account is saved
	/// on the phone, so the login panel's phone button logs straight in.
	/// </summary>
	public string SeedUser(string phone, string password = "123456", bool withSkin = true)
	{
		using System.Net.Http.HttpClient http = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler { Proxy = new WebProxy("http://127.0.0.1:" + Port), UseProxy = true });
		string Post(string route, Dictionary<string, string> form)
		{
			return http.PostAsync("http://api.example/moe/api/" + route, new System.Net.Http.FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
		}
		string reply = Post("user/regUserInfo", new Dictionary<string, string> { ["nickname"] = "", ["password"] = password, ["qq"] = "", ["phone"] = phone, ["deviceid"] = "dev" });
		string id = System.Text.RegularExpressions.Regex.Match(reply, "\"id\":\"(\\d+)\"").Groups[1].Value;
		if (withSkin)
		{
			Dictionary<string, string> skin = new Dictionary<string, string> { ["userid"] = id, ["sex"] = "nv" };
			foreach (string f in "toufa_nan toufa_nv tou meimao shenti_nan shenti_nv yanjing zui toufa_color shenti_color yanjing_color bizi".Split(' ')) skin[f] = "1";
			foreach (string f in "huzi glass toushi maozi".Split(' ')) skin[f] = "";
			Post("skin/addSkinInfo", skin);
		}
		System.IO.File.WriteAllText(PersistentFile("userInfo.txt"), id + ",用户" + phone.Substring(phone.Length - 4) + "," + password + ",," + phone + ",dev\n");
		return id;
	}

	/// <summary>Typed commands that log the seeded user in and run the version check to the main panel.</summary>
	public static readonly string[] LogIn = { "wait 0.2", "click LoginPanel/btn3", "wait 3" };

	public string PersistentFile(string name) { return Path.Combine(Persistent, name); }

	public void Dispose()
	{
		try { server.Kill(); } catch { }
		try { Directory.Delete(Persistent, true); } catch { }
	}
}
