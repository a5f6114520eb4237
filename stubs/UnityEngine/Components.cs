// Stand-in for the Unity engine's built-in components and assets (not the engine itself): they
// keep the state that scripts set on them and play or draw nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Shader replacementShader;
		public string replacementTag;

		/// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineHost.Objects())
				{
					var cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled && go.activeInHierarchy && go.tag == "MainCamera") return cam;
				}
				return null;
			}
		}

		/// <summary>Maps a screen point through this orthographic camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unitsPerPixel = 2f * orthographicSize / Screen.height;
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x - Screen.width / 2f) * unitsPerPixel,
				p.y + (position.y - Screen.height / 2f) * unitsPerPixel, p.z + position.z);
		}

		public void SetReplacementShader(Shader shader, string replacementTag)
		{
			replacementShader = shader;
			this.replacementTag = replacementTag;
		}
	}

	public class Animator : Behaviour
	{
		HashSet<string> triggers = new HashSet<string>();
		public void SetTrigger(string name) { triggers.Add(name); }
		public void ResetTrigger(string name) { triggers.Remove(name); }
		/// <summary>For the host and tests: whether the trigger is set and not reset.</summary>
		public bool HasTrigger(string name) { return triggers.Contains(name); }
		internal override void OnCloned() { triggers = new HashSet<string>(triggers); }
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		public float volume = 1f;
		public float pitch = 1f;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			EngineHost.Played.Add(clip == null ? "(none)" : clip.name);
		}
		public void Stop() { isPlaying = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
		{
			EngineHost.Played.Add(clip == null ? "(none)" : clip.name);
		}
	}

	public class Renderer : Component
	{
		Material instance;
		public bool enabled = true;
		public int sortingOrder;
		public Material material
		{
			get { return instance ?? (instance = new Material((Shader)null)); }
			set { instance = value; }
		}
		internal override void OnCloned() { instance = null; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { return floats.TryGetValue(propertyName, out float v) ? v : 0f; }
	}

	public class Shader : Object { }
	public class Sprite : Object { }
	public class Font : Object { }
	public class RenderTexture : Object { }

	public static class Graphics
	{
		public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
	}

	public enum TextureFormat { RGB24 = 3 }

	public class Texture2D : Object
	{
		readonly byte[] pixels;
		public int width { get; private set; }
		public int height { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGB24, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height;
			pixels = new byte[width * height * 3];
		}

		/// <summary>Reads the screen, which nothing draws: the pixels stay black.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { Array.Clear(pixels, 0, pixels.Length); }
		public void Apply() { }

		/// <summary>A PNG of the texture (8-bit RGB).</summary>
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
				for (int y = height - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					z.Write(pixels, y * width * 3, width * 3);
				}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new byte[13];
			WriteInt(header, 0, width); WriteInt(header, 4, height);
			header[8] = 8; header[9] = 2;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteInt(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			var b = new byte[4];
			WriteInt(b, 0, data.Length); s.Write(b, 0, 4);
			byte[] body = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type).CopyTo(body, 0); data.CopyTo(body, 4);
			s.Write(body, 0, body.Length);
			WriteInt(b, 0, (int)Crc(body)); s.Write(b, 0, 4);
		}

		static uint Crc(byte[] data)
		{
			uint c = 0xFFFFFFFF;
			foreach (byte d in data)
			{
				c ^= d;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			}
			return c ^ 0xFFFFFFFF;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}
	public class BoxCollider2D : Collider2D { }

	public static class Physics2D
	{
		internal static readonly HashSet<string> ignored = new HashSet<string>();
		static string Pair(int a, int b) { return Math.Min(a, b) + "-" + Math.Max(a, b); }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore) ignored.Add(Pair(layer1, layer2)); else ignored.Remove(Pair(layer1, layer2));
		}
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignored.Contains(Pair(layer1, layer2)); }
	}

	/// <summary>
	/// Device stand-in for the Android bridge: it records what is set on an intent, and
	/// startActivity writes the intent as a line.
	/// </summary>
	public class AndroidJavaObject
	{
		readonly string className;
		string text, action, type;
		AndroidJavaObject inner;
		readonly List<string> extras = new List<string>();

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			if (args.Length > 0) text = args[0] as string;
		}

		public T Call<T>(string methodName, params object[] args)
		{
			if (methodName == "setAction") action = (string)args[0];
			else if (methodName == "setType") type = (string)args[0];
			else if (methodName == "putExtra") extras.Add(args[0] + "=" + args[1]);
			return (T)(object)this;
		}
		public void Call(string methodName, params object[] args)
		{
			if (methodName == "startActivity") Console.WriteLine("startActivity " + args[0]);
		}
		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (methodName == "parse") return (T)(object)new AndroidJavaObject("android.net.Uri", args[0]);
			var chooser = new AndroidJavaObject(className, args.Length > 1 ? args[1] : null);
			chooser.inner = args[0] as AndroidJavaObject;
			return (T)(object)chooser;
		}
		public T GetStatic<T>(string fieldName)
		{
			if (typeof(T) != typeof(string)) return (T)(object)new AndroidJavaObject(fieldName);
			string prefix = fieldName.StartsWith("ACTION_") ? "android.intent.action." : "android.intent.extra.";
			return (T)(object)(prefix + fieldName.Substring(fieldName.IndexOf('_') + 1));
		}

		public override string ToString()
		{
			if (inner != null) return "chooser \"" + text + "\" " + inner;
			if (action == null) return text ?? className;
			return "intent action=" + action + " type=" + type + " extras: " + string.Join("; ", extras);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
