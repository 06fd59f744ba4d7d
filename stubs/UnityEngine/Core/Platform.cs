// Stand-in for Unity's Time, Debug, PlayerPrefs, Application, NetworkReachability, Screen, ScreenOrientation,
// SleepTimeout, SystemInfo, Caching and Resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float fixedDeltaTime { get; set; } = 1f / 60f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt; unscaledTime += dt;
			deltaTime = dt * timeScale; time += deltaTime;
			frameCount++;
		}
		internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0f; frameCount = 0; timeScale = 1f; fixedDeltaTime = 1f / 60f; }
	}

	/// <summary>Prints through Engine.Print: Log as is, LogWarning with "[warning] ", LogError with "[error] ".</summary>
	public static class Debug
	{
		static string S(object m) => m == null ? "Null" : m.ToString();
		public static void Log(object message) => Engine.Print(S(message));
		public static void Log(object message, Object context) => Log(message);
		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
		public static void LogWarning(object message) => Engine.Print("[warning] " + S(message));
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogError(object message) => Engine.Print("[error] " + S(message));
		public static void LogError(object message, Object context) => LogError(message);
		public static void LogException(Exception exception) => Engine.Report(exception);
		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) LogError(message); }
	}

	/// <summary>Kept in a small text file under persistentDataPath (one "type key value" line each, escaped);
	/// written on Save and when the player ends.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> _values = new Dictionary<string, object>();
		static string _file;

		internal static void Open(string file)
		{
			_file = file;
			_values.Clear();
			if (!File.Exists(file)) return;
			foreach (var line in File.ReadAllLines(file))
			{
				var p = line.Split(' ');
				if (p.Length != 3) continue;
				string k = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
				if (p[0] == "i") _values[k] = int.Parse(v);
				else if (p[0] == "f") _values[k] = float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
				else _values[k] = v;
			}
		}
		public static void Save()
		{
			if (_file == null) return;
			var lines = new List<string>();
			foreach (var kv in _values)
			{
				string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString();
				lines.Add(t + " " + Uri.EscapeDataString(kv.Key) + " " + Uri.EscapeDataString(v));
			}
			File.WriteAllLines(_file, lines);
		}
		public static void DeleteKey(string key) => _values.Remove(key);
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => _values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key) => GetFloat(key, 0f);
		public static float GetFloat(string key, float defaultValue) => _values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => _values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => _values[key] = value;
		public static void SetFloat(string key, float value) => _values[key] = value;
		public static void SetString(string key, string value) => _values[key] = value ?? "";
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static string persistentDataPath { get; internal set; }
		public static string streamingAssetsPath { get; internal set; }
		/// <summary>Set by the player (--network); NotReachable by default.</summary>
		public static NetworkReachability internetReachability { get; set; }
		public static bool isPlaying => true;
		/// <summary>
		/// Fixed at 1.0 in this stub, while Unity gives the version string set in the project's
		/// player settings.
		/// </summary>
		public static string version => "1.0";
		public static void Quit() => Engine.QuitRequested = true;
		/// <summary>True when the player registered a builder for the scene.</summary>
		public static bool CanStreamedLevelBeLoaded(string levelName) => Engine.HasScene(levelName);
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	/// <summary>1024x768 landscape by default; the host may set the size.</summary>
	public static class Screen
	{
		public static int width { get; set; }
		public static int height { get; set; }
		public static float dpi { get; set; }
		public static ScreenOrientation orientation { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static int sleepTimeout { get; set; }
		internal static void Reset() { width = 1024; height = 768; dpi = 96f; orientation = ScreenOrientation.LandscapeLeft; sleepTimeout = SleepTimeout.SystemSetting; }
		static Screen() { Reset(); }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A fixed string in this stub, while Unity reports the model of the device it runs on.
		/// </summary>
		public static string deviceModel => "Stand-in";
	}

	public static class Caching
	{
		/// <summary>
		/// Deletes nothing and always reports success in this stub. Unity clears its asset bundle
		/// cache and returns false while the cache is in use.
		/// </summary>
		public static bool CleanCache() => true;
	}

	/// <summary>What the player registered under a path (Engine.RegisterResource), else a blank art placeholder named
	/// after the path's last segment (one per path and type), else null.</summary>
	public static class Resources
	{
		static readonly HashSet<string> _art = new HashSet<string> { "AudioClip", "Sprite", "Texture", "Texture2D", "Material", "Shader", "Font", "TextAsset", "RuntimeAnimatorController", "AnimationClip" };

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (Engine._resources.TryGetValue(path, out var o) && !o._destroyed) return systemTypeInstance.IsInstanceOfType(o) ? o : null;
			string key = systemTypeInstance.FullName + ":" + path;
			if (Engine._blanks.TryGetValue(key, out o)) return o;
			o = Blank(systemTypeInstance, path.Substring(path.LastIndexOf('/') + 1));
			if (o != null) Engine._blanks[key] = o;
			return o;
		}
		public static T[] LoadAll<T>(string path) where T : Object
		{
			var l = new List<T>();
			string prefix = path.TrimEnd('/') + "/";
			foreach (var kv in Engine._resources)
				if ((path.Length == 0 || kv.Key.Equals(path, StringComparison.OrdinalIgnoreCase) || kv.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) && kv.Value is T t && !t._destroyed)
					l.Add(t);
			return l.ToArray();
		}
		/// <summary>
		/// Unloads nothing in this stub and hands back an operation that is already done, while
		/// Unity frees assets that are no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => AsyncOperation.Done();

		static bool IsArt(Type t) { for (; t != null; t = t.BaseType) if (_art.Contains(t.Name)) return true; return false; }

		/// <summary>A new blank art asset of the type, named; null for other types.</summary>
		internal static Object Blank(Type type, string name)
		{
			if (!IsArt(type) || type.IsAbstract) return null;
			var o = (Object)Activator.CreateInstance(type, true);
			o._name = name;
			return o;
		}
	}
}
