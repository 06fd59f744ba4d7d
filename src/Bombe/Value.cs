using System;
using System.Collections.Generic;

namespace Bombe
{
	/// <summary>
	/// A value that emits changed (new value, then old value) when set to something different.
	/// </summary>
	public class Value<T>
	{
		private T _value;

		public Value(T value, Action<T, T> listener = null)
		{
			_value = value;
			changed = new Signal<T, T>(listener);
		}

		public Signal<T, T> changed { get; private set; }

		public virtual T _
		{
			get { return _value; }
			set
			{
				if (!EqualityComparer<T>.Default.Equals(_value, value))
				{
					T old = _value;
					_value = value;
					changed.Emit(value, old);
				}
			}
		}

		public static implicit operator T(Value<T> value)
		{
			return value._;
		}
	}
}
