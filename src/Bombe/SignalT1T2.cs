using System;

namespace Bombe
{
	/// <summary>
	/// A signal with two arguments. Listeners run in the order connected (a prioritized one first)
	/// and may connect or disconnect during Emit.
	/// </summary>
	public class Signal<T1, T2> : SignalBase
	{
		public Signal(Action<T1, T2> listener = null)
		{
			if (listener != null)
			{
				Connect(listener);
			}
		}

		public SignalConnection Connect(Action<T1, T2> listener, bool prioritize = false)
		{
			return Add(new SignalSlot(this, listener), prioritize);
		}

		public void Emit(T1 value1, T2 value2)
		{
			SignalSlot[] slots = connections;
			for (int i = 0; i < slots.Length; i++)
			{
				if (slots[i].Fire())
				{
					((Action<T1, T2>)slots[i].listener)(value1, value2);
				}
			}
		}
	}
}
