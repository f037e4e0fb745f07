// The host's part: builds the start scene as the engine loads it and hands the console to the
// player (wait, click, type, drag, send, screen, quit); "-executeMethod C.M" runs an editor method
// as the editor's batch mode does.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class StartScene
{
	/// <summary>Main with AvatarToolMain, the managers and the context root; the UI root with its camera and layer.</summary>
	public static GameObject Build()
	{
		// The UI Root comes first so that its camera and uiLayer exist before UIManager is given
		// them below; the blur effect is added switched off.
		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.AddComponent<UIRoot>();
		GameObject cam = new GameObject("Camera");
		cam.transform.parent = uiRoot.transform;
		Camera camera = cam.AddComponent<Camera>();
		cam.AddComponent<BlurEffect>().enabled = false;
		cam.AddComponent<UICamera>();
		GameObject uiLayer = new GameObject("uiLayer");
		uiLayer.transform.parent = uiRoot.transform;

		GameObject main = new GameObject("Main");
		// Main stays inactive while its components are added, because Unity runs Awake only once
		// an object is active. Every manager is therefore attached, and UIManager already has its
		// layer and camera, before any Awake runs at the SetActive(true) below.
		main.SetActive(false);
		main.AddComponent<AssetManager>();
		main.AddComponent<ShotManager>();
		main.AddComponent<VersionManager>();
		main.AddComponent<ConfigManager>();
		UIManager ui = main.AddComponent<UIManager>();
		ui.uiLayer = uiLayer;
		ui.camera = camera;
		main.AddComponent<AvatarManager>();
		main.AddComponent<ActionManager>();
		main.AddComponent<PluginManager>();
		main.AddComponent<ARManager>();
		main.AddComponent<AnimationManager>();
		main.AddComponent<CallManager>();
		main.AddComponent<HeadManager>();
		main.AddComponent<PhotoManager>();
		main.AddComponent<AvatarToolMain>();
		main.AddComponent<AvatarToolRoot>();
		main.SetActive(true);
		return main;
	}
}

public static class Player
{
	/// <summary>The src/ folder found above the binaries, unless UNITY_DATA_PATH names one.</summary>
	public static void Settings()
	{
		// A UNITY_DATA_PATH that is already set wins, and the search is skipped.
		if (Environment.GetEnvironmentVariable("UNITY_DATA_PATH") != null) return;
		// Walks from the binaries' folder up to the file-system root, and the first ancestor
		// holding src/AvatarTool.csproj is used. If none holds it, the variable stays unset.
		for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			if (File.Exists(Path.Combine(d.FullName, "src", "AvatarTool.csproj")))
			{
				Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(d.FullName, "src"));
				return;
			}
	}

	public static int Main(string[] args)
	{
		Console.OutputEncoding = Encoding.UTF8;
		Settings();
		// With "-executeMethod C.M" the named method runs before the scene is built; the argument
		// after the flag is its name.
		int exec = Array.IndexOf(args, "-executeMethod");
		if (exec >= 0)
		{
			// Only the first two dot-separated pieces are used: "Tools.Run" gives the type Tools
			// in the AvatarTool assembly and its static method Run, public or not, called with no
			// arguments.
			string[] parts = args[exec + 1].Split('.');
			Type t = AppDomain.CurrentDomain.Load("AvatarTool").GetType(parts[0]);
			Engine.Call(() => t.GetMethod(parts[1], BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null));
			// Flushes so the method's output is written before a "-quit" return ends the process.
			Console.Out.Flush();
			if (args.Contains("-quit")) return 0;
		}
		StartScene.Build();
		string line;
		bool running = true;
		// running is checked before each read, so a quit ends the loop without reading another
		// line. End of input also ends it.
		while (running && (line = Console.ReadLine()) != null)
			Engine.Call(() => running = Execute(line));
		return 0;
	}

	/// <summary>The active object whose path ends with PATH; PATH#N takes the N-th of them, from 0.</summary>
	static GameObject Find(string path)
	{
		// "Panel/Button#1" splits into the path "Panel/Button" and the index 1, which skips the
		// first match and takes the second.
		string[] pn = path.Split('#');
		// A match is the whole path or a suffix after a "/", so "Button" matches "UI
		// Root/Panel/Button" but not "UI Root/MyButton". Matches are counted depth-first over the
		// roots, and inactive objects never count.
		GameObject go = Engine.Roots().SelectMany(Subtree).Where(g => g.activeInHierarchy &&
			(Engine.PathOf(g) == pn[0] || Engine.PathOf(g).EndsWith("/" + pn[0]))).Skip(pn.Length > 1 ? int.Parse(pn[1]) : 0).FirstOrDefault();
		if (go == null) Console.WriteLine("no active object " + path);
		return go;
	}

	static System.Collections.Generic.IEnumerable<GameObject> Subtree(GameObject go)
	{
		// Pre-order: a parent comes before its children, and children keep their sibling order.
		// Find's #N index and Screen's line order both rely on this.
		yield return go;
		for (int i = 0; i < go.transform.childCount; i++)
			foreach (GameObject g in Subtree(go.transform.GetChild(i).gameObject)) yield return g;
	}

	/// <summary>Runs one typed command; false for quit.</summary>
	public static bool Execute(string line)
	{
		// Only the first space splits, so rest keeps every later space; the type and send commands
		// split it again.
		string[] w = line.Trim().Split(' ', 2);
		string rest = w.Length > 1 ? w[1] : "";
		// Blank lines are skipped without an echo and keep the loop running.
		if (w[0].Length == 0) return true;
		Console.WriteLine("> " + line.Trim());
		switch (w[0])
		{
			case "quit":
				return false;
			case "wait":
				// The invariant culture makes "wait 0.5" read as half a second in every locale.
				Engine.Run(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "click":
				GameObject go = Find(rest);
				if (go == null) break;
				// A toggle is flipped before onClick runs, so the handler sees the new value. An
				// object with neither component is found but nothing happens.
				UIToggle toggle = go.GetComponent<UIToggle>();
				if (toggle != null) toggle.value = !toggle.value;
				UIEventListener l = go.GetComponent<UIEventListener>();
				if (l != null && l.onClick != null) Engine.Call(() => l.onClick(go));
				break;
			case "type":
				string[] pt = rest.Split(' ', 2);
				GameObject field = Find(pt[0]);
				// The text after the path may hold spaces, and a missing text sets "". The
				// assignment goes through UIInput's value setter.
				if (field != null) Engine.Call(() => field.GetComponent<UIInput>().value = pt.Length > 1 ? pt[1] : "");
				break;
			case "drag":
				// Trace of "drag 0 0 100 50": press at (0,0), then five moves to (20,10), (40,20),
				// (60,30), (80,40) and (100,50), then release at (100,50). Each step is followed
				// by one frame, seven in all, so per-frame Update code sees every position.
				float[] p = rest.Split(' ').Select(float.Parse).ToArray();
				Input.SetMouse(true, p[0], p[1]);
				Engine.Frame();
				for (int i = 1; i <= 5; i++)
				{
					Input.SetMouse(true, p[0] + (p[2] - p[0]) * i / 5, p[1] + (p[3] - p[1]) * i / 5);
					Engine.Frame();
				}
				Input.SetMouse(false, p[2], p[3]);
				Engine.Frame();
				break;
			case "send":
				string[] s = rest.Split(' ', 3);
				GameObject target = Find(s[0]);
				// Unity's SendMessage calls the method on every MonoBehaviour of the target, with
				// the text argument, or "" when none is given.
				if (target != null) target.SendMessage(s[1], s.Length > 2 ? s[2] : "");
				break;
			case "screen":
				// Without a path, the first root that holds a UIRoot is printed.
				Screen(rest.Length > 0 ? Find(rest) : Engine.Roots().FirstOrDefault(r => r.GetComponent<UIRoot>() != null));
				break;
			default:
				Console.WriteLine("commands: wait S, click PATH, type PATH TEXT, drag X1 Y1 X2 Y2, send OBJECT METHOD [ARG], screen [PATH], quit");
				break;
		}
		return true;
	}

	/// <summary>
	/// Prints the active hierarchy: paths, labels, inputs, textures with size, toggles, scales, sprites,
	/// tints other than white, positions and turns other than none.
	/// </summary>
	static void Screen(GameObject root)
	{
		// A path that Find could not resolve prints nothing more than Find's own message.
		if (root == null) return;
		// Lines are relative to the root, which is itself left out: under "UI Root", "UI
		// Root/uiLayer/Panel" prints as "uiLayer/Panel".
		string top = Engine.PathOf(root) + "/";
		foreach (GameObject g in Subtree(root).Where(g => g.activeInHierarchy && g != root))
		{
			StringBuilder b = new StringBuilder(Engine.PathOf(g).Substring(top.Length));
			UIInput input = g.GetComponent<UIInput>();
			UILabel label = g.GetComponent<UILabel>();
			UITexture tex = g.GetComponent<UITexture>();
			UIToggle toggle = g.GetComponent<UIToggle>();
			UISprite sprite = g.GetComponent<UISprite>();
			TextMesh mesh = g.GetComponent<TextMesh>();
			if (input != null) b.Append(" input=\"" + input.value + "\"");
			if (label != null) b.Append(" label=\"" + label.text + "\"");
			if (mesh != null) b.Append(" text=\"" + mesh.text + "\"");
			if (tex != null) b.Append(tex.mainTexture == null ? " texture=none" : " texture=" + tex.mainTexture.width + "x" + tex.mainTexture.height);
			if (toggle != null) b.Append(toggle.value ? " toggle=on" : " toggle=off");
			Vector3 scale = g.transform.localScale;
			// Only x and y scale are compared; z is ignored.
			if (scale.x != 1 || scale.y != 1) b.Append(" scale=" + scale.x + "x" + scale.y);
			if (sprite != null) b.Append(" sprite=" + (sprite.atlas == null ? "-" : sprite.atlas.name) + "/" + sprite.spriteName);
			UIWidget widget = g.GetComponent<UIWidget>();
			// Alpha is ignored. For (1, 0.5, 0), each channel times 255 and rounded gives ff, 80
			// and 00, so the output is "color=ff8000".
			if (widget != null && (widget.color.r != 1 || widget.color.g != 1 || widget.color.b != 1))
				b.Append(" color=" + string.Concat(new[] { widget.color.r, widget.color.g, widget.color.b }.Select(v => ((int)Math.Round(v * 255)).ToString("x2"))));
			Vector3 at = g.transform.localPosition;
			if (at.x != 0 || at.y != 0 || at.z != 0) b.Append(" at=" + at.x + "," + at.y + "," + at.z);
			// Only the turn around the y axis is printed.
			if (g.transform.localEulerAngles.y != 0) b.Append(" turn=" + g.transform.localEulerAngles.y);
			Console.WriteLine(b.ToString());
		}
	}
}
