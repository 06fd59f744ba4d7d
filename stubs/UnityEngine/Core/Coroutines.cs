// Stand-in for Unity's yield instructions (Coroutine, WaitForSeconds, WaitForEndOfFrame, CustomYieldInstruction,
// AsyncOperation), AssetBundle (+AssetBundleCreateRequest) and WWW (local files only: there is no network).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class YieldInstruction { }

	/// <summary>A running coroutine; Engine steps it each frame.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour _owner;
		internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal object _wait;
		internal int _yieldFrame;
		internal float _resumeAt;
		internal bool _done;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { _owner = owner; _stack.Push(routine); }
		internal void Stop() { _done = true; _stack.Clear(); }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}

	/// <summary>Done at once, except a scene load: Engine sets progress 0.9 at the end of a frame and activates the scene
	/// at the end of the frame after the one that first saw allowSceneActivation.</summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;
		internal int _allowedFrame = -1;
		internal static AsyncOperation Done() => new AsyncOperation { isDone = true, progress = 1f };
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}

	/// <summary>A bundle over the files of a folder: asset names are the files' paths below the folder, lower case.</summary>
	public sealed class AssetBundle : Object
	{
		readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<string, string> _files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		readonly List<string> _names = new List<string>();

		public AssetBundle() { }
		public AssetBundle(string name) { _name = name; }

		public static AssetBundle LoadFromFile(string path)
		{
			if (Directory.Exists(path))
			{
				var b = new AssetBundle(Path.GetFileName(path));
				foreach (var f in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
				{
					if (f.EndsWith(".meta") || Path.GetFileName(f) == ".gitkeep") continue;
					string n = Path.GetRelativePath(path, f).Replace('\\', '/').ToLowerInvariant();
					b._files[n] = f;
					b._names.Add(n);
				}
				return b;
			}
			if (File.Exists(path)) return new AssetBundle(Path.GetFileName(path));
			Debug.LogError("Unable to open archive file: " + path);
			return null;
		}
		public static AssetBundleCreateRequest LoadFromFileAsync(string path) => new AssetBundleCreateRequest { assetBundle = LoadFromFile(path), isDone = true, progress = 1f };

		public string[] GetAllAssetNames() => _names.ToArray();
		public bool Contains(string name) => Key(name) != null;
		public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;
		public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
		public Object LoadAsset(string name, Type type)
		{
			string key = Key(name);
			if (key == null) return null;
			if (_assets.TryGetValue(key, out var o)) return type.IsInstanceOfType(o) ? o : null;
			if (!_files.TryGetValue(key, out var file)) return null;
			o = Resources.Blank(type, Path.GetFileNameWithoutExtension(file));
			if (o != null) _assets[key] = o;
			return o;
		}
		// The exact name, or one name ending with "/" + the other (a short name or a full project path).
		string Key(string name)
		{
			if (name == null) return null;
			foreach (var d in new[] { _assets.Keys, (IEnumerable<string>)_files.Keys })
				foreach (var k in d)
					if (string.Equals(k, name, StringComparison.OrdinalIgnoreCase) || name.EndsWith("/" + k, StringComparison.OrdinalIgnoreCase) || k.EndsWith("/" + name, StringComparison.OrdinalIgnoreCase))
						return k;
			return null;
		}
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects) foreach (var o in _assets.Values) if (o != null) o._destroyed = true;
		}
	}

	/// <summary>Reads file:// URLs and plain paths from disk at once; any other URL fails with an error.</summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		byte[] _bytes;
		readonly string _path;
		AssetBundle _bundle;
		public WWW(string url)
		{
			this.url = url;
			_path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url.Contains("://") ? null : url;
			if (_path == null) error = "Cannot resolve destination host";
			else if (File.Exists(_path)) _bytes = File.ReadAllBytes(_path);
			else if (!Directory.Exists(_path)) error = "Couldn't open file " + _path;
		}
		public string url { get; }
		public string error { get; }
		public bool isDone => true;
		public float progress => 1f;
		public byte[] bytes => _bytes ?? new byte[0];
		public string text => _bytes == null ? "" : Encoding.UTF8.GetString(_bytes);
		public AssetBundle assetBundle => _bundle ?? (_bundle = error == null ? AssetBundle.LoadFromFile(_path) : null);
		public override bool keepWaiting => false;
		public void Dispose() { }
	}
}
