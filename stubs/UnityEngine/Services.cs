// Stand-in for the engine's services (UnityEngine): Time, Input (fed by the player), Screen, Application, Debug, PlayerPrefs (kept in a text file), QualitySettings, AudioListener.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale { get; set; } = 1f;
		/// <summary>World.FrameTime scaled by timeScale.</summary>
		public static float deltaTime { get { return World.FrameTime * timeScale; } }
		public static float timeSinceLevelLoad { get { return (float)World.sinceLevelLoad; } }
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
		static readonly HashSet<int> mouseNext = new HashSet<int>(), mouse = new HashSet<int>();
		static Vector2 touchPosition;
		static int touchFramesNext, touchFramesLeft;
		static bool touchBegan;

		/// <summary>GetKeyDown(key) is true during the next Step only.</summary>
		public static void PressKey(KeyCode key) { keysNext.Add(key); }

		/// <summary>GetMouseButtonDown(button) is true during the next Step only.</summary>
		public static void PressMouse(int button) { mouseNext.Add(button); }

		/// <summary>One touch held for that much game time from the next Step: Began on its first frame, then Stationary.</summary>
		public static void Touch(Vector2 position, float seconds)
		{
			touchPosition = position;
			touchFramesNext = Math.Max(1, (int)Math.Round(seconds / World.FrameTime));
		}

		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return mouse.Contains(button); }
		public static int touchCount { get { return touchFramesLeft > 0 ? 1 : 0; } }

		public static UnityEngine.Touch GetTouch(int index)
		{
			if (index != 0 || touchFramesLeft <= 0)
				throw new ArgumentException("Index out of bounds.");
			return new UnityEngine.Touch { position = touchPosition, phase = touchBegan ? TouchPhase.Began : TouchPhase.Stationary };
		}

		internal static void BeginFrame()
		{
			keys.UnionWith(keysNext);
			keysNext.Clear();
			mouse.UnionWith(mouseNext);
			mouseNext.Clear();
			touchBegan = touchFramesNext > 0;
			if (touchBegan)
			{
				touchFramesLeft = touchFramesNext;
				touchFramesNext = 0;
				mouse.Add(0);   // a touch also reports the left mouse button, as on the phone
			}
		}

		internal static void EndFrame()
		{
			keys.Clear();
			mouse.Clear();
			if (touchFramesLeft > 0)
				touchFramesLeft--;
		}

		internal static void Clear()
		{
			EndFrame();
			keysNext.Clear();
			mouseNext.Clear();
			touchFramesNext = touchFramesLeft = 0;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 800 by 480 here; Unity reports the real screen or window size,
		/// which can change.
		/// </summary>
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
	}

	public enum RuntimePlatform { Android = 11 }

	public static class Application
	{
		/// <summary>
		/// Always Android here, whatever machine runs the player.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		/// <summary>Asks the player to end (World.QuitRequested).</summary>
		public static void Quit() { World.QuitRequested = true; }

		/// <summary>
		/// Only prints the address to standard output here; Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	/// <summary>Values live in memory; after Open(file) every change is written through to that file, one "key, type, value" line each.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		public static void Open(string path)
		{
			file = path;
			values.Clear();
			if (!File.Exists(path))
				return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
					continue;
				string key = Unescape(parts[0]), text = Unescape(parts[2]);
				if (parts[1] == "int")
					values[key] = int.Parse(text, CultureInfo.InvariantCulture);
				else if (parts[1] == "float")
					values[key] = float.Parse(text, CultureInfo.InvariantCulture);
				else
					values[key] = text;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static void DeleteAll()
		{
			values.Clear();
			Save();
		}

		public static void Save()
		{
			if (file == null)
				return;
			File.WriteAllLines(file, values.Select(kv => Escape(kv.Key) + "\t" + TypeName(kv.Value) + "\t"
				+ Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
		}

		static void Set(string key, object value)
		{
			values[key] = value;
			Save();
		}

		static string TypeName(object v) { return v is int ? "int" : v is float ? "float" : "string"; }

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}

	public static class QualitySettings
	{
		static int level;

		/// <summary>
		/// Only the index is stored here, with no range check and no effect on rendering; Unity
		/// switches to that quality level.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = index; }
		public static int GetQualityLevel() { return level; }
	}

	public static class AudioListener
	{
		/// <summary>
		/// Stored only here; no sound plays, so the value changes nothing audible.
		/// </summary>
		public static float volume { get; set; } = 1f;
	}
}
