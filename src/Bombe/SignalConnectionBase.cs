using System;

namespace Bombe
{
	/// <summary>
	/// What Signal&lt;T&gt;.Connect returns, so the connection can be handed back to
	/// Signal&lt;T&gt;.Disconnect.
	/// </summary>
	public class SignalConnectionBase<T> : SignalSlot
	{
		internal SignalConnectionBase(SignalBase signal, Action<T> listener) : base(signal, listener)
		{
		}
	}
}
