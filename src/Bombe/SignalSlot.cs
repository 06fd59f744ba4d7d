using System;

namespace Bombe
{
	/// <summary>
	/// One listener connected to a signal. Disposing it disconnects it; a second Dispose does
	/// nothing.
	/// </summary>
	public class SignalSlot : SignalConnection
	{
		private SignalBase _signal;
		private bool _once;

		internal SignalSlot(SignalBase signal, Delegate listener)
		{
			_signal = signal;
			this.listener = listener;
		}

		internal Delegate listener { get; private set; }

		/// <summary>
		/// Disconnects after the next Emit that reaches this listener.
		/// </summary>
		public SignalConnection Once()
		{
			_once = true;
			return this;
		}

		/// <summary>
		/// Returns whether the listener should be called now, disconnecting a Once connection.
		/// </summary>
		internal bool Fire()
		{
			if (_signal == null)
			{
				return false;
			}
			if (_once)
			{
				Dispose();
			}
			return true;
		}

		public void Dispose()
		{
			if (_signal != null)
			{
				_signal.Remove(this);
				_signal = null;
			}
		}
	}
}
