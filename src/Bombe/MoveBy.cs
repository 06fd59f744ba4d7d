using UnityEngine;

namespace Bombe
{
	/// <summary>
	/// Moves the actor's local position by x and y over a time, eased. Each update adds only the
	/// step since the last one, so other movement of the actor is kept.
	/// </summary>
	public class MoveBy : IAction
	{
		private float _x;
		private float _y;
		private float _seconds;
		private EaseFunction _easing;
		private Tween _tween;
		private float _done;

		public MoveBy(float x, float y, float seconds, EaseFunction easing = null)
		{
			_x = x;
			_y = y;
			_seconds = seconds;
			_easing = easing;
		}

		public float Update(float dt, GameObject actor)
		{
			if (_tween == null)
			{
				_tween = new Tween(0, 1, _seconds, _easing);
				_done = 0;
			}
			float part = _tween.Update(dt);
			actor.transform.localPosition += new Vector3(_x * (part - _done), _y * (part - _done), 0);
			_done = part;
			if (!_tween.IsComplete())
			{
				return -1;
			}
			float unused = _tween.elapsed - _seconds;
			_tween = null;
			return Mathf.Clamp(unused, 0, dt);
		}
	}
}
