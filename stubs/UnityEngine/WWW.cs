// Stand-in for the engine's WWW and WWWForm (over HttpClient, which honours http_proxy), and for
// the Android bridge: AndroidJavaObject.Call prints "android: _Name args"; Call<string> answers from
// the setting ANDROID_Name (ANDROID__GetVersion for "_GetVersion").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW : YieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		public string url { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; } = new byte[0];
		volatile bool _done;
		public bool isDone { get { return _done; } }
		/// <summary>
		/// Progress jumps from 0 to 1 on completion, where Unity's WWW reports fractions while
		/// downloading.
		/// </summary>
		public float progress { get { return _done ? 1 : 0; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			if (url.StartsWith("file://"))
			{
				string path = url.Substring(7);
				if (File.Exists(path)) bytes = File.ReadAllBytes(path); else error = "Couldn't open file " + path;
				_done = true;
				return;
			}
			Engine.BeginWork();
			HttpRequestMessage req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (form != null) req.Content = form.Content();
			client.SendAsync(req).ContinueWith(t =>
			{
				try
				{
					HttpResponseMessage r = t.Result;
					bytes = r.Content.ReadAsByteArrayAsync().Result;
					if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception e) { error = (e.InnerException ?? e).Message; }
				_done = true;
				Engine.EndWork();
			});
		}

		public Texture2D texture
		{
			get { Texture2D t = new Texture2D(0, 0); t.LoadImage(bytes); return t; }
		}
		public AudioClip audioClip { get { return AudioClip.FromWav(bytes); } }
		/// <summary>
		/// The threeD flag is ignored, and the clip comes from the same WAV header read as
		/// audioClip.
		/// </summary>
		public AudioClip GetAudioClip(bool threeD) { return audioClip; }
		/// <summary>
		/// Dispose does nothing here, so a request still in flight keeps running, whereas Unity's
		/// Dispose aborts it.
		/// </summary>
		public void Dispose() { }
	}

	public class WWWForm
	{
		List<(string name, string value)> fields = new List<(string, string)>();
		List<(string name, byte[] data, string file)> files = new List<(string, byte[], string)>();
		public void AddField(string name, string value) { fields.Add((name, value ?? "")); }
		public void AddBinaryData(string name, byte[] data, string fileName = null, string mimeType = null) { files.Add((name, data, fileName ?? name + ".png")); }

		internal HttpContent Content()
		{
			MultipartFormDataContent c = new MultipartFormDataContent();
			foreach ((string n, string v) in fields) c.Add(new StringContent(v, Encoding.UTF8), n);
			foreach ((string n, byte[] d, string f) in files) c.Add(new ByteArrayContent(d ?? new byte[0]), n, f);
			return c;
		}
	}

	public class AndroidJavaObject
	{
		protected string className;
		public AndroidJavaObject(string className) { this.className = className; }
		public void Call(string method, params object[] args)
		{
			Console.WriteLine("android: " + method + " " + string.Join(" ", args.Where(a => !(a is AndroidJavaObject))));
		}
		public T Call<T>(string method, params object[] args)
		{
			Console.WriteLine("android: " + method);
			return (T)(object)Environment.GetEnvironmentVariable("ANDROID_" + method);
		}
		public T GetStatic<T>(string field) { return (T)(object)new AndroidJavaObject(className + "." + field); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.UI
{
	/// <summary>The engine's UI namespace: the files name it and use none of its types.</summary>
	public static class UINamespace { }
}
