// Host class of the engine stand-in (no Unity counterpart): the live objects, the frame loop and its messages,
// coroutines, scenes, Instantiate's deep copy, and what the player registers (scenes, resources).
#pragma warning disable SYSLIB0050 // IsNotSerialized and TypeAttributes.Serializable stand for Unity's serialization rules here
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal sealed class SceneData { public string name; public bool loaded; public int handle; }
		sealed class PendingLoad { public string name; public LoadSceneMode mode; public AsyncOperation op; }

		static readonly List<GameObject> _live = new List<GameObject>();
		static readonly List<string> _sceneOrder = new List<string>();
		static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> _resources = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		internal static readonly Dictionary<string, Object> _blanks = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly List<SceneData> _scenes = new List<SceneData>();
		static readonly SceneData _dontDestroy = new SceneData { name = "DontDestroyOnLoad", loaded = true, handle = -1 };
		static SceneData _active, _building;
		static int _buildDepth, _sceneHandles;
		static readonly List<Component> _deferred = new List<Component>();
		static readonly List<Component> _starts = new List<Component>();
		static readonly List<Component> _snap = new List<Component>();
		static readonly List<KeyValuePair<Object, float>> _destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<PendingLoad> _loads = new List<PendingLoad>();
		static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		static bool _inFrame;
		static float _fixedAcc;

		/// <summary>Where Print writes (Console.Out by default; tests swap it).</summary>
		public static TextWriter Output = Console.Out;
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested;
		/// <summary>The live GameObjects (not prefabs, not destroyed), in creation order.</summary>
		public static IReadOnlyList<GameObject> Objects => _live;
		/// <summary>The registered scene names, in registration order.</summary>
		public static IReadOnlyList<string> SceneNames => _sceneOrder;

		static Engine() { _active = new SceneData { name = "", loaded = true, handle = ++_sceneHandles }; _scenes.Add(_active); }

		/// <summary>Destroys everything (DontDestroyOnLoad objects too), forgets registrations and starts time at 0.</summary>
		public static void Reset(string dataDir, string streamingDir)
		{
			_inFrame = false;
			foreach (var g in _live.ToArray()) if (g._transform._parent == null) DestroyNow(g);
			_live.Clear(); _coroutines.Clear(); _starts.Clear(); _destroys.Clear(); _loads.Clear(); _deferred.Clear();
			_builders.Clear(); _sceneOrder.Clear(); _resources.Clear(); _blanks.Clear(); _scenes.Clear();
			_buildDepth = 0; _building = null; _fixedAcc = 0;
			_active = new SceneData { name = "", loaded = true, handle = ++_sceneHandles };
			_scenes.Add(_active);
			Time.Reset();
			QuitRequested = false;
			Random.InitState(0);
			Screen.Reset();
			Application.internetReachability = NetworkReachability.NotReachable;
			Directory.CreateDirectory(dataDir);
			Application.persistentDataPath = dataDir;
			Application.streamingAssetsPath = streamingDir;
			PlayerPrefs.Open(Path.Combine(dataDir, "PlayerPrefs.txt"));
		}

		public static void RegisterScene(string name, Action build)
		{
			if (!_builders.ContainsKey(name)) _sceneOrder.Add(name);
			_builders[name] = build;
		}
		public static bool HasScene(string name) => name != null && _builders.ContainsKey(name);

		/// <summary>What Resources.Load returns for the path. A GameObject becomes a prefab: out of the scene, no messages.</summary>
		public static void RegisterResource(string path, Object asset)
		{
			if (asset is GameObject g) MakePrefab(g);
			_resources[path] = asset;
		}
		/// <summary>A new prefab root: kept out of the scene, it gets no messages; Instantiate makes live copies.</summary>
		public static GameObject Prefab(string name) { var g = new GameObject(name, false); g._asset = true; return g; }
		static void MakePrefab(GameObject g)
		{
			var root = g._transform.root._go;
			root._asset = true;
			SyncLive(root);
		}

		public static void Print(string line) => Output.WriteLine(line);

		/// <summary>Runs frames of 1/60 s for the given game time (stops early when the game quits).</summary>
		public static void Run(float seconds)
		{
			int n = (int)Math.Round(seconds * 60f);
			for (int i = 0; i < n && !QuitRequested; i++) Frame(1f / 60f);
		}

		/// <summary>One frame: time, Start, FixedUpdate steps (+Physics.Step), Update, coroutines, LateUpdate, OnGUI, end-of-frame
		/// coroutines, queued destroys, pending scene loads, Input.EndFrame.</summary>
		public static void Frame(float dt)
		{
			_inFrame = true;
			try
			{
				Time.Advance(Math.Max(dt, 0f));
				RunStarts();
				float saved = Time.deltaTime;
				_fixedAcc += saved;
				// Fixed steps are not capped per frame here, so a long dt runs every FixedUpdate
				// it owes; Unity stops catching up once Time.maximumDeltaTime is reached.
				while (Time.fixedDeltaTime > 0f && _fixedAcc >= Time.fixedDeltaTime - 1e-5f)
				{
					_fixedAcc -= Time.fixedDeltaTime;
					Time.deltaTime = Time.fixedDeltaTime;
					CallAll("FixedUpdate");
					Physics.Step();
				}
				Time.deltaTime = saved;
				CallAll("Update");
				RunCoroutines(false);
				CallAll("LateUpdate");
				// OnGUI is called once per frame here, while Unity calls it once per GUI event,
				// which is usually several times a frame.
				CallAll("OnGUI");
				RunCoroutines(true);
				ProcessDestroys();
				ProcessLoads();
				Input.EndFrame();
			}
			finally { _inFrame = false; }
		}

		static void RunStarts()
		{
			while (_starts.Count > 0)
			{
				var list = _starts.ToArray();
				_starts.Clear();
				foreach (var c in list)
				{
					if (c._destroyed || c._started || !c._onEnabled) continue;
					c._started = true;
					Call(c, "Start", null, 0);
				}
			}
		}

		static void CallAll(string message)
		{
			_snap.Clear();
			foreach (var g in _live) if (g.activeInHierarchy) _snap.AddRange(g._components);
			var list = _snap.ToArray();
			foreach (var c in list) if (!c._destroyed && c._started && c._onEnabled) Call(c, message, null, 0);
		}

		/// <summary>Calls target.method(arg) (or method()) if it declares it and is active and enabled; true if called.</summary>
		public static bool SendMessage(Component target, string method, object arg)
		{
			if (target == null || target._go == null || !target._go.activeInHierarchy || target is Behaviour b && !b.enabled) return false;
			int argc = arg == null ? 0 : 1;
			return Call(target, method, arg, argc) || Call(target, method, arg, 1 - argc);
		}

		static bool Call(Component c, string message, object arg, int argc)
		{
			var m = FindMethod(c.GetType(), message, argc);
			if (m == null) return false;
			var r = Invoke(c, m, arg);
			if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
			return true;
		}

		static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			if (_methods.TryGetValue((type, name, argc), out var found)) return found;
			for (var t = type; t != null && found == null; t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethodDefinition) { found = m; break; }
			return _methods[(type, name, argc)] = found;
		}

		internal static object Invoke(object target, MethodInfo m, object arg)
		{
			try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Report(e.InnerException); return null; }
		}

		internal static void Report(Exception e)
		{
			string at = e.StackTrace?.Split('\n')[0].Trim() ?? "";
			Print("[exception] " + e.GetType().Name + ": " + e.Message + (at.Length > 0 ? " " + at : ""));
		}

		// ---- objects: liveness, activation, destruction ----

		internal static SceneData NewObjectScene => _building ?? _active;
		internal static SceneData SceneOf(GameObject g) => g._transform.root._go._scene;

		internal static void AddLive(GameObject g, SceneData scene)
		{
			g._scene = scene;
			g._listed = true;
			_live.Add(g);
		}

		static void SyncLive(GameObject g)
		{
			bool live = !g._destroyed && !g._transform.root._go._asset;
			if (live != g._listed) { g._listed = live; if (live) _live.Add(g); else _live.Remove(g); }
			foreach (var c in g._transform._children) SyncLive(c._go);
		}

		internal static void Reparented(GameObject g, SceneData oldScene)
		{
			if (g._transform._parent == null) g._scene = oldScene;
			SyncLive(g);
			RefreshTree(g);
		}

		/// <summary>Brings Awake/OnEnable/OnDisable of a component in line with its object's state.</summary>
		internal static void UpdateState(Component c)
		{
			if (_buildDepth > 0) { _deferred.Add(c); return; }
			var g = c._go;
			if (g == null || c._destroyed || !g._listed) return;
			if (g.activeInHierarchy && !c._awoken)
			{
				c._awoken = true;
				Call(c, "Awake", null, 0);
				if (c._destroyed) return;
			}
			bool active = g.activeInHierarchy, en = active && c._awoken && (!(c is Behaviour b) || b.enabled);
			if (en && !c._onEnabled)
			{
				c._onEnabled = true;
				if (!c._started) _starts.Add(c);
				Call(c, "OnEnable", null, 0);
			}
			else if (!en && c._onEnabled)
			{
				c._onEnabled = false;
				Call(c, "OnDisable", null, 0);
			}
			if (!active && c is MonoBehaviour m) StopCoroutines(m);
		}

		internal static void RefreshTree(GameObject g)
		{
			foreach (var c in g._components.ToArray()) UpdateState(c);
			foreach (var ch in g._transform._children.ToArray()) RefreshTree(ch._go);
		}

		static void Subtree(GameObject g, List<GameObject> into)
		{
			into.Add(g);
			foreach (var c in g._transform._children) Subtree(c._go, into);
		}

		internal static void QueueDestroy(Object o, float t) => _destroys.Add(new KeyValuePair<Object, float>(o, Time.time + t));

		static void ProcessDestroys()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (var d in _destroys.ToArray())
				{
					if (d.Value > Time.time + 1e-6f) continue;
					_destroys.Remove(d);
					DestroyNow(d.Key);
					any = true;
				}
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o._destroyed) return;
			if (o is GameObject g)
			{
				var all = new List<GameObject>();
				Subtree(g, all);
				foreach (var x in all)
					foreach (var c in x._components.ToArray())
						if (c._onEnabled) { c._onEnabled = false; Call(c, "OnDisable", null, 0); }
				foreach (var x in all)
					foreach (var c in x._components.ToArray())
						if (c._awoken && !c._destroyed) Call(c, "OnDestroy", null, 0);
				foreach (var x in all)
				{
					x._destroyed = true;
					foreach (var c in x._components) { c._destroyed = true; if (c is MonoBehaviour m) StopCoroutines(m); }
					if (x._listed) { x._listed = false; _live.Remove(x); }
				}
				g._transform._parent?._children.Remove(g._transform);
			}
			else if (o is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (o is Component c)
			{
				if (c._onEnabled) { c._onEnabled = false; Call(c, "OnDisable", null, 0); }
				if (c._awoken) Call(c, "OnDestroy", null, 0);
				c._destroyed = true;
				c._go?._components.Remove(c);
				if (c is MonoBehaviour m) StopCoroutines(m);
			}
			else o._destroyed = true;
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			var g = target as GameObject ?? (target as Component)?._go;
			if (g != null) g._transform.root._go._scene = _dontDestroy;
		}

		internal static int RootIndex(Transform t)
		{
			int i = 0;
			// Root indices count all live roots in creation order, whatever their scene,
			// DontDestroyOnLoad roots included; Unity numbers root siblings within each scene. An
			// object that is not found gives 0.
			foreach (var g in _live) { if (g._transform == t) return i; if (g._transform._parent == null) i++; }
			return 0;
		}

		internal static RectTransform MakeRect(GameObject g)
		{
			var old = g._transform;
			var r = new RectTransform { _go = g, _localPosition = old._localPosition, _localRotation = old._localRotation, _localScale = old._localScale, _parent = old._parent };
			if (old._parent != null) old._parent._children[old._parent._children.IndexOf(old)] = r;
			foreach (var c in old._children) { c._parent = r; r._children.Add(c); }
			g._components[0] = r;
			g._transform = r;
			old._destroyed = true;
			r._awoken = old._awoken; r._onEnabled = old._onEnabled; r._started = old._started;
			return r;
		}

		internal static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			var parts = name.Trim('/').Split('/');
			foreach (var g in _live)
			{
				if (!g.activeInHierarchy) continue;
				var t = g._transform;
				int i = parts.Length - 1;
				for (; i >= 0 && t != null && t._go._name == parts[i]; i--) t = t._parent;
				if (i < 0 && (!rooted || t == null)) return g;
			}
			return null;
		}

		internal static Object[] FindObjects(Type type)
		{
			var l = new List<Object>();
			if (type == typeof(GameObject)) { foreach (var g in _live) if (g.activeInHierarchy) l.Add(g); }
			else if (typeof(Component).IsAssignableFrom(type) || type.IsInterface)
			{
				foreach (var g in _live)
					if (g.activeInHierarchy)
						foreach (var c in g._components) if (type.IsInstanceOfType(c) && !c._destroyed) l.Add(c);
			}
			else
			{
				foreach (var o in _resources.Values) if (type.IsInstanceOfType(o) && !o._destroyed && !l.Contains(o)) l.Add(o);
				foreach (var o in _blanks.Values) if (type.IsInstanceOfType(o) && !o._destroyed && !l.Contains(o)) l.Add(o);
			}
			return l.ToArray();
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) { Debug.LogError("Coroutine couldn't be started: the routine is null"); return null; }
			if (owner._go == null || !owner._go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(owner, routine);
			_coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (var co in _coroutines) if (co._owner == owner) co.Stop();
		}

		static void Step(Coroutine co)
		{
			while (!co._done)
			{
				var top = co._stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); co.Stop(); return; }
				if (co._done) return;
				if (!more)
				{
					co._stack.Pop();
					if (co._stack.Count == 0) { co.Stop(); return; }
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co._stack.Push(nested); continue; }
				co._wait = y;
				co._yieldFrame = Time.frameCount;
				if (y is WaitForSeconds w) co._resumeAt = Time.time + w.m_Seconds;
				return;
			}
		}

		static bool Ready(Coroutine co)
		{
			if (Time.frameCount <= co._yieldFrame) return false;
			switch (co._wait)
			{
				case WaitForSeconds _: return Time.time >= co._resumeAt - 1e-5f;
				case Coroutine c: return c._done;
				case AsyncOperation op: return op.isDone;
				case CustomYieldInstruction cy: return !cy.keepWaiting;
				default: return true;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in _coroutines.ToArray())
			{
				if (co._done || co._wait is WaitForEndOfFrame != endOfFrame) continue;
				var g = co._owner._go;
				if (co._owner._destroyed || g == null || !g.activeInHierarchy) { co.Stop(); continue; }
				if (endOfFrame || Ready(co)) Step(co);
			}
			_coroutines.RemoveAll(c => c._done);
		}

		// ---- scenes ----

		internal static SceneData ActiveScene => _active;
		internal static SceneData LoadedScene(string name) { foreach (var s in _scenes) if (s.name == name) return s; return null; }

		internal static bool RequestLoad(string name, LoadSceneMode mode, AsyncOperation op)
		{
			if (!HasScene(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return false;
			}
			// A scene requested outside a frame is built during the call, and one requested inside
			// a frame is built at that frame's end; Unity's LoadScene never completes within the
			// call.
			if (op == null && !_inFrame && _buildDepth == 0 && _loads.Count == 0) DoLoad(name, mode);
			else _loads.Add(new PendingLoad { name = name, mode = mode, op = op });
			return true;
		}

		static void ProcessLoads()
		{
			while (_loads.Count > 0)
			{
				var l = _loads[0];
				if (l.op != null)
				{
					if (l.op.progress < 0.9f) l.op.progress = 0.9f;
					// Activation comes a frame after it is allowed, so objects created with it get their Start first.
					if (!l.op.allowSceneActivation) { l.op._allowedFrame = -1; break; }
					if (l.op._allowedFrame < 0) l.op._allowedFrame = Time.frameCount;
					if (Time.frameCount <= l.op._allowedFrame) break;
				}
				_loads.RemoveAt(0);
				DoLoad(l.name, l.mode);
				if (l.op != null) { l.op.progress = 1f; l.op.isDone = true; }
			}
		}

		static void DoLoad(string name, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (var g in _live.ToArray())
					if (!g._destroyed && g._transform._parent == null && g._scene != _dontDestroy) DestroyNow(g);
				foreach (var s in _scenes) s.loaded = false;
				_scenes.Clear();
			}
			var sd = new SceneData { name = name, loaded = true, handle = ++_sceneHandles };
			_scenes.Add(sd);
			if (mode == LoadSceneMode.Single || !_active.loaded) _active = sd;
			Print("[scene] " + name);
			var prev = _building;
			_building = sd;
			_buildDepth++;
			try { _builders[name](); }
			catch (Exception e) { Report(e); }
			finally { _buildDepth--; _building = prev; }
			if (_buildDepth == 0)
			{
				var list = _deferred.ToArray();
				_deferred.Clear();
				foreach (var c in list) UpdateState(c);
			}
		}

		internal static bool Unload(string name)
		{
			var sd = LoadedScene(name);
			if (sd == null) return false;
			// Any loaded scene is unloaded here, even the last one, unlike Unity, which refuses to
			// unload the last loaded scene; if no scene remains, _active still points at the
			// unloaded one.
			sd.loaded = false;
			_scenes.Remove(sd);
			foreach (var g in _live.ToArray())
				if (!g._destroyed && g._transform._parent == null && g._scene == sd) DestroyNow(g);
			if (_active == sd && _scenes.Count > 0) _active = _scenes[0];
			return true;
		}

		// ---- Instantiate: deep copy ----

		internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var src = original as GameObject ?? (original as Component)?._go;
			if (src == null)
			{
				var copy = (Object)Create(original.GetType());
				map[original] = copy;
				CopyFields(original, copy, map, true);
				copy._name = original._name + "(Clone)";
				return copy;
			}
			var pairs = new List<KeyValuePair<Component, Component>>();
			var root = Shell(src, map, pairs);
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map, true);
			root._name = src._name + "(Clone)";
			var rt = root._transform;
			if (parent != null)
			{
				rt._parent = parent;
				parent._children.Add(rt);
				if (worldStays && !position.HasValue)
				{
					Vector3 pos = src._transform.position; Quaternion rot = src._transform.rotation;
					rt.position = pos; rt.rotation = rot;
				}
			}
			else if (src._transform._parent != null)
			{
				rt._localPosition = src._transform.position;
				rt._localRotation = src._transform.rotation;
			}
			if (position.HasValue) rt.position = position.Value;
			if (rotation.HasValue) rt.rotation = rotation.Value;
			root._scene = NewObjectScene;
			SyncLive(root);
			RefreshTree(root);
			return (Object)map[original];
		}

		static GameObject Shell(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var g = new GameObject(src._name, false) { tag = src.tag, layer = src.layer };
			g._activeSelf = src._activeSelf;
			if (src._transform is RectTransform)
			{
				var r = new RectTransform { _go = g };
				g._transform = r;
				g._components[0] = r;
			}
			map[src] = g;
			foreach (var c in src._components)
			{
				if (c._destroyed) continue;
				var d = c is Transform ? g._transform : (Component)Create(c.GetType());
				d._go = g;
				if (!(c is Transform)) g._components.Add(d);
				map[c] = d;
				pairs.Add(new KeyValuePair<Component, Component>(c, d));
			}
			foreach (var ch in src._transform._children)
			{
				if (ch._destroyed) continue;
				var cg = Shell(ch._go, map, pairs);
				cg._transform._parent = g._transform;
				g._transform._children.Add(cg._transform);
			}
			return g;
		}

		static object Create(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
		}

		static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();
		static FieldInfo[] FieldsOf(Type t)
		{
			if (!_fields.TryGetValue(t, out var f))
				_fields[t] = f = Array.FindAll(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), x => !x.IsNotSerialized);
			return f;
		}

		// Fields of an Object (top) that hold something not copyable keep the copy's own initial value, as Unity
		// leaves unserialized fields; inside copied containers such values are shared.
		static void CopyFields(object src, object dst, Dictionary<object, object> map, bool top)
		{
			for (var t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				foreach (var f in FieldsOf(t))
					if (TryCopy(f.GetValue(src), map, top, out var v)) f.SetValue(dst, v);
		}

		static bool TryCopy(object v, Dictionary<object, object> map, bool top, out object r)
		{
			r = v;
			if (v == null || v is string) return true;
			if (v is Object o) { if (map.TryGetValue(o, out var m)) r = m; return true; }
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is decimal) return true;
			if (v is Delegate d)
			{
				if (top) return false;
				Delegate res = null;
				foreach (var x in d.GetInvocationList())
					res = Delegate.Combine(res, x.Target != null && map.TryGetValue(x.Target, out var nt) ? Delegate.CreateDelegate(x.GetType(), nt, x.Method) : x);
				r = res;
				return true;
			}
			if (t.IsValueType)
			{
				if (t.Namespace != "UnityEngine" && t.Assembly != typeof(object).Assembly) CopyFields(v, v, map, false);
				return true;
			}
			// An object reached twice within one clone stays shared in the copy; Unity serializes
			// plain [Serializable] class fields inline, so each field gets its own instance.
			if (map.TryGetValue(v, out var seen)) { r = seen; return true; }
			if (v is Array a)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++) na.SetValue(TryCopy(a.GetValue(i), map, false, out var e) ? e : a.GetValue(i), i);
				r = na;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (var e in (IList)v) nl.Add(TryCopy(e, map, false, out var ce) ? ce : e);
				r = nl;
				return true;
			}
			// Dictionary fields are deep-copied here, although Unity does not serialize
			// dictionaries and leaves them at the copy's initial value.
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				var nd = (IDictionary)Activator.CreateInstance(t);
				map[v] = nd;
				foreach (DictionaryEntry e in (IDictionary)v) nd[e.Key] = TryCopy(e.Value, map, false, out var ce) ? ce : e.Value;
				r = nd;
				return true;
			}
			if (IsCopyable(t))
			{
				var n = Create(t);
				map[v] = n;
				CopyFields(v, n, map, false);
				r = n;
				return true;
			}
			return !top;
		}

		static bool IsCopyable(Type t)
		{
			if ((t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly) return true;
			for (; t != null; t = t.BaseType) if (t.Namespace == "UnityEngine.Events") return true;
			return false;
		}
	}
}
