using System;

namespace Bombe
{
	/// <summary>
	/// The listener list shared by the three signal classes. Connecting or disconnecting replaces
	/// the array, so an Emit in progress walks the listeners it started with; one disconnected
	/// meanwhile is skipped, one connected meanwhile waits for the next Emit.
	/// </summary>
	public abstract class SignalBase
	{
		private SignalSlot[] _connections = new SignalSlot[0];

		protected SignalSlot Add(SignalSlot connection, bool prioritize)
		{
			SignalSlot[] connections = new SignalSlot[_connections.Length + 1];
			Array.Copy(_connections, 0, connections, prioritize ? 1 : 0, _connections.Length);
			connections[prioritize ? 0 : _connections.Length] = connection;
			_connections = connections;
			return connection;
		}

		internal void Remove(SignalSlot connection)
		{
			int index = Array.IndexOf(_connections, connection);
			if (index >= 0)
			{
				SignalSlot[] connections = new SignalSlot[_connections.Length - 1];
				Array.Copy(_connections, 0, connections, 0, index);
				Array.Copy(_connections, index + 1, connections, index, connections.Length - index);
				_connections = connections;
			}
		}

		/// <summary>
		/// The listeners for one Emit, in order; the array is never changed in place.
		/// </summary>
		protected SignalSlot[] connections
		{
			get { return _connections; }
		}
	}
}
