// Stands in for the Unity engine: time, input, screen, camera, application, log, saved settings,
// resources and the components that show a sprite or play a sound. No window, no speaker: what
// would be seen is read off the objects, and a sound that plays prints a line naming its clip (a
// wav clip plays for its length).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// Set by the host for one frame: a touch stands for the mouse too.
	public static class Input
	{
		internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		internal static readonly List<Touch> s_Touches = new List<Touch>();

		public static bool anyKeyDown { get { return s_Keys.Count > 0 || GetMouseButtonDown(0); } }
		public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }
		public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
		public static int touchCount { get { return s_Touches.Count; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static Vector3 mousePosition { get { return s_Touches.Count > 0 ? (Vector3)s_Touches[0].position : Vector3.zero; } }
		public static bool GetMouseButtonDown(int button) { return s_Touches.Count > 0 && s_Touches[0].phase == TouchPhase.Began; }
		public static bool GetMouseButton(int button) { return s_Touches.Count > 0 && s_Touches[0].phase != TouchPhase.Ended; }
		public static bool GetMouseButtonUp(int button) { return s_Touches.Count > 0 && s_Touches[0].phase == TouchPhase.Ended; }
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 1280;
		public static int sleepTimeout;
	}

	// An orthographic camera whose world units are screen pixels, origin at the screen's lower left.
	public class Camera
	{
		public static readonly Camera main = new Camera();
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;

		public static void LoadLevel(string name) { Host.s_PendingScene = name; }
		public static void Quit() { Host.quit = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	// Kept in memory, and in the text file that the host names (a key and a value a line).
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, string> s_Values = new Dictionary<string, string>();
		internal static string s_Path;

		internal static void Open(string path)
		{
			s_Values.Clear();
			s_Path = path;
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0) s_Values[line.Substring(0, tab)] = line.Substring(tab + 1);
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { int v; return s_Values.TryGetValue(key, out string s) && int.TryParse(s, out v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { float v; return s_Values.TryGetValue(key, out string s) && float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return s_Values.TryGetValue(key, out string s) ? s : defaultValue; }
		public static void SetInt(string key, int value) { s_Values[key] = value.ToString(); }
		public static void SetFloat(string key, float value) { s_Values[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { s_Values[key] = value; }

		public static void Save()
		{
			if (s_Path != null) File.WriteAllLines(s_Path, s_Values.Select(kv => kv.Key + "\t" + kv.Value));
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public override string ToString() { return text; }
	}

	public class Sprite : Object { }
	public class AudioClip : Object
	{
		internal float m_Length = float.PositiveInfinity;	// seconds; known for a wav file
	}
	public class Font : Object { }

	// Reads the game's Resources folder where the build lays it beside the program; a path names a
	// file without its extension, and the extension tells the kind of asset.
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		static Object LoadFile(string file)
		{
			if (s_Loaded.TryGetValue(file, out Object asset)) return asset;
			string name = Path.GetFileNameWithoutExtension(file);
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
			case ".xml": case ".txt": asset = new TextAsset { text = File.ReadAllText(file) }; break;
			case ".png": case ".jpg": asset = new Sprite(); break;
			case ".wav": asset = new AudioClip { m_Length = WavLength(file) }; break;
			case ".ogg": case ".mp3": asset = new AudioClip(); break;
			case ".ttf": case ".otf": asset = new Font(); break;
			default: return null;
			}
			asset.name = name;
			return s_Loaded[file] = asset;
		}

		// A plain PCM wav file: a 44-byte header, with the bytes a second at offset 28, then the data.
		static float WavLength(string file)
		{
			byte[] bytes = File.ReadAllBytes(file);
			return (bytes.Length - 44) / (float)BitConverter.ToInt32(bytes, 28);
		}

		public static Object Load(string path)
		{
			string full = Path.Combine(Root, path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
			return file == null ? null : LoadFile(file);
		}

		public static Object Load(string path, Type type) { Object asset = Load(path); return type.IsInstanceOfType(asset) ? asset : null; }
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }

		// A folder gives each of its files' assets of that kind; a file gives its own.
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string full = Path.Combine(Root, path);
			if (!Directory.Exists(full)) return Load<T>(path) is T one ? new[] { one } : new T[0];
			return Directory.GetFiles(full).OrderBy(f => f, StringComparer.Ordinal).Select(LoadFile).OfType<T>().ToArray();
		}
	}

	public class Texture2D : Object
	{
		readonly Color[] m_Pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
			m_Pixels = new Color[width * height];
		}

		public int width { get; }
		public int height { get; }

		// x counts from the left, y from the bottom row.
		public void SetPixel(int x, int y, Color color) { m_Pixels[y * width + x] = color; }
		public Color GetPixel(int x, int y) { return m_Pixels[y * width + x]; }
		public void Apply() { }
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		bool m_Playing;
		float m_End;

		// A clip that does not loop plays until its length has passed.
		public bool isPlaying { get { return m_Playing && (loop || Time.time < m_End); } }

		public void Play()
		{
			m_Playing = true;
			m_End = Time.time + (clip != null ? clip.m_Length : 0f);
			Console.WriteLine("sound: " + (clip != null ? clip.name : "none") + (loop ? " (loop)" : ""));
		}

		public void Stop()
		{
			if (isPlaying) Console.WriteLine("sound stopped: " + clip.name);
			m_Playing = false;
		}
	}
}
