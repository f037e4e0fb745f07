// Stand-in for the engine's value types, application, screen, log, camera, textures and audio.
// Rendering is a plain stand-in: a camera renders nothing, read pixels are blank but sized as asked.
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
		public static Color white { get { return new Color(1, 1, 1); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
	}

	public static class Mathf
	{
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Clamp01(float f) { return f < 0 ? 0 : f > 1 ? 1 : f; }
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android }

	/// <summary>Settings: UNITY_PLATFORM, UNITY_DATA_PATH, UNITY_PERSISTENT_DATA_PATH.</summary>
	public static class Application
	{
		static string Env(string key) { return Environment.GetEnvironmentVariable(key); }
		public static RuntimePlatform platform
		{
			// With no setting the platform reads as IPhonePlayer on any host, unlike Unity, which
			// reports the platform actually running; a name outside the enum makes Enum.Parse
			// throw.
			get { string p = Env("UNITY_PLATFORM"); return string.IsNullOrEmpty(p) ? RuntimePlatform.IPhonePlayer : (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), p); }
		}
		public static string dataPath { get { return Env("UNITY_DATA_PATH") ?? Path.GetFullPath("src"); } }
		public static string persistentDataPath
		{
			get
			{
				string p = Env("UNITY_PERSISTENT_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "AvatarTool");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		/// <summary>Writes a blank screen-sized PNG under the persistent folder, as a phone does.</summary>
		public static void CaptureScreenshot(string fileName)
		{
			File.WriteAllBytes(Path.Combine(persistentDataPath, fileName), new Texture2D(Screen.width, Screen.height).EncodeToPNG());
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Screen size is a fixed, writable pair of fields here, while Unity's Screen.width and
		/// Screen.height are read-only and follow the real display.
		/// </summary>
		public static int width = 640;
		public static int height = 1136;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class Camera : Behaviour
	{
		public RenderTexture targetTexture;
		/// <summary>
		/// Any Camera that FindObjectOfType returns counts as main here, whereas Unity's
		/// Camera.main gives only an enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return (Camera)Object.FindObjectOfType(typeof(Camera)); } }
		/// <summary>
		/// Both conversions hand the point back unchanged, where Unity projects it through the
		/// camera's view and projection.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
		public void Render() { }
	}

	public class TextMesh : Component { public string text; }

	public enum TextureFormat { ARGB32 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// Format and mipmap arguments are dropped, so the texture keeps only its size.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		/// <summary>A real PNG of the texture's size; the pixels are blank.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + width * 4];
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			Put(ihdr, 0, width); Put(ihdr, 4, height);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		/// <summary>Takes the size of a PNG or JPEG; false for other bytes.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data.Length > 24 && data[0] == 137 && data[1] == 80)
			{
				width = Get(data, 16); height = Get(data, 20);
				return true;
			}
			for (int i = 2; data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8 && i + 9 < data.Length;)
			{
				int marker = data[i + 1], len = (data[i + 2] << 8) | data[i + 3];
				if (marker >= 0xC0 && marker <= 0xC2)
				{
					height = (data[i + 5] << 8) | data[i + 6]; width = (data[i + 7] << 8) | data[i + 8];
					return true;
				}
				i += 2 + len;
			}
			return false;
		}

		static void Put(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static int Get(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			Put(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] c = new byte[4];
			Put(c, 0, (int)~crc);
			s.Write(c, 0, 4);
		}
	}

	public enum AudioRolloffMode { Linear }

	public class AudioClip : Object
	{
		public float length;
		/// <summary>A clip whose length is read from a WAV header; other bytes give length 0.</summary>
		internal static AudioClip FromWav(byte[] b)
		{
			AudioClip clip = new AudioClip();
			if (b.Length >= 44 && b[0] == 'R' && b[8] == 'W')
			{
				int byteRate = BitConverter.ToInt32(b, 28);
				int at = 12;
				while (at + 8 <= b.Length)
				{
					int size = BitConverter.ToInt32(b, at + 4);
					if (b[at] == 'd' && b[at + 1] == 'a') { clip.length = byteRate > 0 ? (float)size / byteRate : 0; break; }
					at += 8 + size;
				}
			}
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float minDistance, maxDistance, volume = 1;
		public AudioRolloffMode rolloffMode;
		double endsAt = -1;
		public void Play() { endsAt = Time.timeD + (clip != null ? clip.length : 0); }
		public bool isPlaying { get { return Time.timeD < endsAt; } }
	}
}
