// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent / UnityEvent<T0> with runtime listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		List<UnityAction> _listeners = new List<UnityAction>();

		public UnityEvent() { }
		public void AddListener(UnityAction call) { _listeners.Add(call); }
		public void RemoveListener(UnityAction call) { _listeners.Remove(call); }

		/// <summary>Calls the listeners present when it starts, in the order they were added.</summary>
		public void Invoke()
		{
			foreach (var call in _listeners.ToArray()) call();
		}
	}

	public abstract class UnityEvent<T0>
	{
		List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { _listeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { _listeners.Remove(call); }

		public void Invoke(T0 arg0)
		{
			foreach (var call in _listeners.ToArray()) call(arg0);
		}
	}
}
