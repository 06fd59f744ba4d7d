using System;

namespace Bombe
{
	/// <summary>
	/// A signal without arguments. Listeners run in the order connected (a prioritized one first)
	/// and may connect or disconnect during Emit.
	/// </summary>
	public class Signal : SignalBase
	{
		public Signal(Action listener = null)
		{
			if (listener != null)
			{
				Connect(listener);
			}
		}

		public SignalConnection Connect(Action listener, bool prioritize = false)
		{
			return Add(new SignalSlot(this, listener), prioritize);
		}

		public void Emit()
		{
			SignalSlot[] slots = connections;
			for (int i = 0; i < slots.Length; i++)
			{
				if (slots[i].Fire())
				{
					((Action)slots[i].listener)();
				}
			}
		}
	}
}
