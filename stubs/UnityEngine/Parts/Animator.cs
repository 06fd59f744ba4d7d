// Stand-in for UnityEngine.Animator, AnimatorStateInfo, AnimatorUpdateMode and StateMachineBehaviour. The controller is an
// engine asset, so the scene builders declare the states the code waits on; every state's clip is a blank second.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

	public struct AnimatorStateInfo
	{
		internal string name;
		public float normalizedTime;
		public float length;
		public bool IsName(string name) { return this.name == name; }
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	/// <summary>
	/// Play sets a layer's state at once; the state's behaviours get OnStateEnter at the animator's next step and
	/// OnStateUpdate at each step after. A step (each frame while enabled, or Update(dt)) advances normalizedTime by
	/// dt * speed (one-second clips) and follows the transitions the builder declared.
	/// </summary>
	public class Animator : Behaviour
	{
		[Serializable]
		class Layer { public string state; public float time; public bool entered; }

		[Serializable]
		class Param { public string name; public float value; public bool trigger; }

		[Serializable]
		class Link { public string from, to, parameter; public float value; public bool onEnd; }

		[Serializable]
		class Slot { public string state, type; }

		public float speed = 1f;
		public AnimatorUpdateMode updateMode;
		/// <summary>Host: the state layer 0 enters on its first step if nothing was played.</summary>
		public string defaultState;
		List<Layer> _layers = new List<Layer>();
		List<Param> _params = new List<Param>();
		List<Link> _links = new List<Link>();
		List<Slot> _slots = new List<Slot>();
		// Each Animator (and each copy of one) gets its own behaviour instances, kept outside its fields.
		static readonly ConditionalWeakTable<Animator, Dictionary<Slot, StateMachineBehaviour>> _made = new ConditionalWeakTable<Animator, Dictionary<Slot, StateMachineBehaviour>>();

		public int layerCount { get { return Math.Max(1, _layers.Count); } set { while (_layers.Count < value) _layers.Add(new Layer()); } }

		Layer GetLayer(int i)
		{
			layerCount = i + 1;
			return _layers[i];
		}

		// ---- host API for the scene builders ----

		/// <summary>Host: a StateMachineBehaviour of this type (one instance per Animator) on the named state.</summary>
		public Animator AddBehaviour(string state, Type behaviourType)
		{
			_slots.Add(new Slot { state = state, type = behaviourType.AssemblyQualifiedName });
			return this;
		}

		/// <summary>Host: when the parameter is set (a trigger when value is null, else a bool or int equal to value), move from the state (any state when from is null) to the state to.</summary>
		public Animator AddTransition(string from, string parameter, object value, string to)
		{
			_links.Add(new Link { from = from, parameter = parameter, to = to, value = value == null ? float.NaN : Convert.ToSingle(value) });
			return this;
		}

		/// <summary>Host: when the state's clip ends, move on to the state next.</summary>
		public Animator AddExit(string state, string next)
		{
			_links.Add(new Link { from = state, to = next, onEnd = true });
			return this;
		}

		// ---- Unity API ----

		public void Play(string stateName) { Play(stateName, 0, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }

		public void Play(string stateName, int layer, float normalizedTime)
		{
			var l = GetLayer(Math.Max(0, layer));
			if (l.state == stateName && float.IsNegativeInfinity(normalizedTime)) return;
			Enter(l, Math.Max(0, layer), stateName, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			var l = layerIndex < _layers.Count ? _layers[layerIndex] : new Layer();
			return new AnimatorStateInfo { name = l.state, normalizedTime = l.time, length = 1f };
		}

		Param GetParam(string name, bool create)
		{
			foreach (var p in _params) if (p.name == name) return p;
			if (!create) return null;
			var n = new Param { name = name };
			_params.Add(n);
			return n;
		}

		public void SetTrigger(string name) { var p = GetParam(name, true); p.trigger = true; p.value = 1; }
		public void SetBool(string name, bool value) { GetParam(name, true).value = value ? 1 : 0; }
		public void SetInteger(string name, int value) { GetParam(name, true).value = value; }
		public void SetFloat(string name, float value) { GetParam(name, true).value = value; }
		public int GetInteger(string name) { var p = GetParam(name, false); return p == null ? 0 : (int)p.value; }
		public float GetFloat(string name) { var p = GetParam(name, false); return p == null ? 0 : p.value; }

		/// <summary>Steps the animator by hand by deltaTime seconds (before speed).</summary>
		public void Update(float deltaTime)
		{
			if (_layers.Count == 0 && defaultState != null) Enter(GetLayer(0), 0, defaultState, 0);
			for (int i = 0; i < _layers.Count; i++)
			{
				var l = _layers[i];
				if (l.state == null) continue;
				if (!l.entered)
				{
					l.entered = true;
					foreach (var b in Behaviours(l.state)) b.OnStateEnter(this, GetCurrentAnimatorStateInfo(i), i);
				}
				else
				{
					l.time += deltaTime * speed;
					foreach (var b in Behaviours(l.state)) b.OnStateUpdate(this, GetCurrentAnimatorStateInfo(i), i);
				}
				var next = Follow(l);
				if (next != null) Enter(l, i, next, 0);
			}
		}

		void Update()
		{
			Update(updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
		}

		void Enter(Layer l, int index, string state, float time)
		{
			if (l.state != null && l.entered)
				foreach (var b in Behaviours(l.state)) b.OnStateExit(this, GetCurrentAnimatorStateInfo(index), index);
			l.state = state;
			l.time = time;
			l.entered = false;
		}

		string Follow(Layer l)
		{
			foreach (var k in _links)
			{
				if ((k.from != null && k.from != l.state) || k.to == l.state) continue;
				if (k.onEnd) { if (l.time >= 1f) return k.to; continue; }
				var p = GetParam(k.parameter, false);
				if (p == null) continue;
				if (float.IsNaN(k.value)) { if (p.trigger && p.value != 0) { p.value = 0; return k.to; } }
				else if (!p.trigger && p.value == k.value) return k.to;
			}
			return null;
		}

		List<StateMachineBehaviour> Behaviours(string state)
		{
			var list = new List<StateMachineBehaviour>();
			var made = _made.GetOrCreateValue(this);
			foreach (var s in _slots)
			{
				if (s.state != state) continue;
				StateMachineBehaviour b;
				if (!made.TryGetValue(s, out b))
				{
					b = (StateMachineBehaviour)Activator.CreateInstance(Type.GetType(s.type), true);
					made[s] = b;
				}
				list.Add(b);
			}
			return list;
		}
	}
}
