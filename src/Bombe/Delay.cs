using UnityEngine;

namespace Bombe
{
	/// <summary>
	/// Waits for a time; zero or less completes at once.
	/// </summary>
	public class Delay : IAction
	{
		private float _seconds;
		private float _elapsed;

		public Delay(float seconds)
		{
			_seconds = seconds;
		}

		public float Update(float dt, GameObject actor)
		{
			_elapsed += dt;
			if (_elapsed < _seconds)
			{
				return -1;
			}
			float unused = _elapsed - _seconds;
			_elapsed = 0;
			return Mathf.Min(unused, dt);
		}
	}
}
