// Stand-in for the engine's editor: BuildPlayer writes a minimal Xcode folder with an Info.plist,
// then calls every [PostProcessBuild] method; PlistDocument hands on to plist-cil.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Claunia.PropertyList;

namespace UnityEditor
{
	public enum BuildTarget { iOS, Android }
	[Flags] public enum BuildOptions { Development = 1 }

	public static class BuildPipeline
	{
		/// <summary>
		/// No player is built. Only the folder and, if missing, an Info.plist are written, and the
		/// method always returns an empty string, which is what Unity's string-returning overload
		/// gives on success.
		/// </summary>
		public static string BuildPlayer(string[] levels, string locationPathName, BuildTarget target, BuildOptions options)
		{
			Directory.CreateDirectory(locationPathName);
			string plist = Path.Combine(locationPathName, "Info.plist");
			if (!File.Exists(plist))
			{
				NSDictionary d = new NSDictionary();
				d.Add("CFBundleName", new NSString("AvatarTool"));
				d.Add("CFBundleIdentifier", new NSString("com.example.avatartool"));
				PropertyListParser.SaveAsXml(d, new FileInfo(plist));
			}
			Console.WriteLine("editor: built " + string.Join(",", levels) + " for " + target + " in " + locationPathName);
			// The callbacks run in the order reflection lists them; Unity sorts them by the
			// callback order given to the attribute.
			foreach (MethodInfo m in AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types)
				.SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				.Where(m => m.GetCustomAttribute<Callbacks.PostProcessBuildAttribute>() != null))
				m.Invoke(null, new object[] { target, locationPathName });
			return "";
		}

		static Type[] Types(Assembly a)
		{
			try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
		}
	}
}

namespace UnityEditor.Callbacks
{
	[AttributeUsage(AttributeTargets.Method)]
	public class PostProcessBuildAttribute : Attribute { }
}

namespace UnityEditor.iOS.Xcode
{
	public class PlistElementDict
	{
		internal NSDictionary dict;
		internal PlistElementDict(NSDictionary d) { dict = d; }
		public void SetString(string key, string value) { dict[key] = new NSString(value); }
		public void SetBoolean(string key, bool value) { dict[key] = new NSNumber(value); }
		public PlistElementDict CreateDict(string key)
		{
			NSDictionary d = new NSDictionary();
			dict[key] = d;
			return new PlistElementDict(d);
		}
		public PlistElementArray CreateArray(string key)
		{
			NSArray a = new NSArray();
			dict[key] = a;
			return new PlistElementArray(a);
		}
	}

	public class PlistElementArray
	{
		internal NSArray array;
		internal PlistElementArray(NSArray a) { array = a; }
		public void AddString(string value) { array.Add(new NSString(value)); }
	}

	public class PlistDocument
	{
		public PlistElementDict root = new PlistElementDict(new NSDictionary());
		public void ReadFromString(string text)
		{
			root = new PlistElementDict((NSDictionary)PropertyListParser.Parse(System.Text.Encoding.UTF8.GetBytes(text)));
		}
		public void WriteToFile(string path) { PropertyListParser.SaveAsXml(root.dict, new FileInfo(path)); }
	}
}
