using System;

namespace Bombe
{
	/// <summary>
	/// A signal with one argument. Listeners run in the order connected (a prioritized one first)
	/// and may connect or disconnect during Emit.
	/// </summary>
	public class Signal<T> : SignalBase
	{
		public Signal(Action<T> listener = null)
		{
			if (listener != null)
			{
				Connect(listener);
			}
		}

		/// <summary>
		/// Returns a SignalConnectionBase&lt;T&gt;, which Disconnect takes back.
		/// </summary>
		public SignalConnection Connect(Action<T> listener, bool prioritize = false)
		{
			return Add(new SignalConnectionBase<T>(this, listener), prioritize);
		}

		/// <summary>
		/// Does nothing for null or a connection already gone.
		/// </summary>
		public void Disconnect(SignalConnectionBase<T> connection)
		{
			if (connection != null)
			{
				connection.Dispose();
			}
		}

		public void Emit(T value)
		{
			SignalSlot[] slots = connections;
			for (int i = 0; i < slots.Length; i++)
			{
				if (slots[i].Fire())
				{
					((Action<T>)slots[i].listener)(value);
				}
			}
		}
	}
}
