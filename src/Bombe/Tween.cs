namespace Bombe
{
	/// <summary>
	/// Eases from one value to another over a time. Update returns the current value, exactly
	/// the end value once complete; elapsed keeps counting past the duration.
	/// </summary>
	public class Tween : Behavior
	{
		private float _from;
		private float _to;
		private float _seconds;
		private EaseFunction _easing;

		/// <param name="easing">Null means linear.</param>
		public Tween(float from, float to, float seconds, EaseFunction easing = null)
		{
			_from = from;
			_to = to;
			_seconds = seconds;
			_easing = easing;
		}

		public float elapsed { get; private set; }

		public float Update(float dt)
		{
			elapsed += dt;
			if (IsComplete())
			{
				return _to;
			}
			float t = elapsed / _seconds;
			if (_easing != null)
			{
				t = _easing(t);
			}
			return _from + (_to - _from) * t;
		}

		public bool IsComplete()
		{
			return elapsed >= _seconds;
		}
	}
}
