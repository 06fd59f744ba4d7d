using System;
using System.Collections.Generic;
using UnityEngine;

namespace Bombe
{
	/// <summary>
	/// A component that keeps the signal connections made through Connect and disconnects them
	/// when it is destroyed. Subclasses that override OnDestroy call base.OnDestroy().
	/// </summary>
	public class Disposer : MonoBehaviour
	{
		private List<SignalConnection> _connections = new List<SignalConnection>();

		public SignalConnection Connect(Signal signal, Action listener)
		{
			return Keep(signal.Connect(listener));
		}

		public SignalConnection Connect<T>(Signal<T> signal, Action<T> listener)
		{
			return Keep(signal.Connect(listener));
		}

		public SignalConnection Connect<T1, T2>(Signal<T1, T2> signal, Action<T1, T2> listener)
		{
			return Keep(signal.Connect(listener));
		}

		public virtual void OnDestroy()
		{
			foreach (SignalConnection connection in _connections)
			{
				connection.Dispose();
			}
			_connections.Clear();
		}

		private SignalConnection Keep(SignalConnection connection)
		{
			_connections.Add(connection);
			return connection;
		}
	}
}
