// Stand-in for UnityEngine.GameObject, Component, Behaviour and MonoBehaviour: components, activation, lookup by
// name, path and tag, and coroutines (run by Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> _components = new List<Component>();
		[NonSerialized] internal Transform _transform;
		[NonSerialized] internal bool _activeSelf = true;
		[NonSerialized] internal bool _asset, _listed;
		[NonSerialized] internal Engine.SceneData _scene;
		string _tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (var t in components) AddComponent(t);
		}
		internal GameObject(string name, bool register)
		{
			_name = name;
			_transform = new Transform();
			_transform._go = this;
			_components.Add(_transform);
			if (register) Engine.AddLive(this, Engine.NewObjectScene);
		}

		public GameObject gameObject => this;
		public Transform transform => _transform;
		/// <summary>
		/// Any string is accepted as a tag here, and null becomes "Untagged"; Unity throws for a
		/// tag that is not defined in the project.
		/// </summary>
		public string tag { get => _tag; set => _tag = value ?? "Untagged"; }
		public int layer { get; set; }
		public bool activeInHierarchy => !_destroyed && _activeSelf && (_transform._parent == null || _transform._parent._go.activeInHierarchy);
		public SceneManagement.Scene scene => new SceneManagement.Scene(Engine.SceneOf(this));

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			_activeSelf = value;
			Engine.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			if (type == typeof(RectTransform)) return _transform as RectTransform ?? Engine.MakeRect(this);
			if (type == typeof(Transform)) return _transform;
			var c = (Component)Activator.CreateInstance(type, true);
			c._go = this;
			_components.Add(c);
			Engine.UpdateState(c);
			return c;
		}

		public T GetComponent<T>() { foreach (var c in _components) if (c is T t && !c._destroyed) return t; return default(T); }
		public Component GetComponent(Type type) { foreach (var c in _components) if (type.IsInstanceOfType(c) && !c._destroyed) return c; return null; }
		public Component GetComponent(string type) { foreach (var c in _components) if (c.GetType().Name == type && !c._destroyed) return c; return null; }
		public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in _components) if (c is T t && !c._destroyed) l.Add(t); return l.ToArray(); }
		public Component[] GetComponents(Type type) { var l = new List<Component>(); foreach (var c in _components) if (type.IsInstanceOfType(c) && !c._destroyed) l.Add(c); return l.ToArray(); }

		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) { var a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default(T); }
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); Collect(this, includeInactive, l); return l.ToArray(); }
		static void Collect<T>(GameObject g, bool inactive, List<T> l)
		{
			if (!inactive && !g.activeInHierarchy) return;
			foreach (var c in g._components) if (c is T t && !c._destroyed) l.Add(t);
			foreach (var ch in g._transform._children.ToArray()) Collect(ch._go, inactive, l);
		}
		public T GetComponentInParent<T>() { var a = GetComponentsInParent<T>(false); return a.Length > 0 ? a[0] : default(T); }
		public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			var l = new List<T>();
			for (var t = _transform; t != null; t = t._parent)
				if (includeInactive || t._go.activeInHierarchy)
					foreach (var c in t._go._components) if (c is T x && !c._destroyed) l.Add(x);
			return l.ToArray();
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			for (var t = _transform; t != null; t = t._parent)
				foreach (var c in t._go._components.ToArray()) any |= Engine.SendMessage(c, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>The first active object named so, or at the path "A/B/C" ("/A/..." starts at a root).</summary>
		public static GameObject Find(string name) => Engine.Find(name);
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var l = new List<GameObject>();
			// An unknown tag just gives an empty array here, whereas Unity throws for an undefined
			// tag.
			foreach (var g in Engine.Objects) if (g._tag == tag && g.activeInHierarchy) l.Add(g);
			return l.ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject _go;
		[NonSerialized] internal bool _awoken, _started, _onEnabled;

		public GameObject gameObject => _go;
		public Transform transform => _go?._transform;
		public string tag { get => _go.tag; set => _go.tag = value; }
		public T GetComponent<T>() => _go.GetComponent<T>();
		public Component GetComponent(Type type) => _go.GetComponent(type);
		public T[] GetComponents<T>() => _go.GetComponents<T>();
		public T GetComponentInChildren<T>() => _go.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => _go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() => _go.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => _go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => _go.GetComponentInParent<T>();
		public T[] GetComponentsInParent<T>() => _go.GetComponentsInParent<T>();
		public T[] GetComponentsInParent<T>(bool includeInactive) => _go.GetComponentsInParent<T>(includeInactive);
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => _go.SendMessageUpwards(methodName, value, options);
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => _go.SendMessageUpwards(methodName, null, options);
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get => _enabled;
			set { if (_enabled == value) return; _enabled = value; Engine.UpdateState(this); }
		}
		public bool isActiveAndEnabled => _enabled && _go != null && _go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return StartCoroutine((IEnumerator)Engine.Invoke(this, m, value));
		}

		public void Invoke(string methodName, float time) => StartCoroutine(Delayed(methodName, time));
		IEnumerator Delayed(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			var m = Engine.FindMethod(GetType(), methodName, 0);
			if (m != null) Engine.Invoke(this, m, null);
		}
	}
}
