using UnityEngine;

namespace Bombe
{
	/// <summary>
	/// Scales x and y of a transform (the given one, else the actor's) from where they are when it
	/// starts to the targets over a time, eased; z is left alone.
	/// </summary>
	public class ScaleTo : IAction
	{
		private Transform _transform;
		private float _x;
		private float _y;
		private float _seconds;
		private EaseFunction _easing;
		private Tween _tween;
		private Vector3 _from;

		public ScaleTo(float x, float y, float seconds, EaseFunction easing = null) : this(null, x, y, seconds, easing)
		{
		}

		public ScaleTo(Transform transform, float x, float y, float seconds, EaseFunction easing = null)
		{
			_transform = transform;
			_x = x;
			_y = y;
			_seconds = seconds;
			_easing = easing;
		}

		public float Update(float dt, GameObject actor)
		{
			Transform target = _transform != null ? _transform : actor.transform;
			if (_tween == null)
			{
				_tween = new Tween(0, 1, _seconds, _easing);
				_from = target.localScale;
			}
			float part = _tween.Update(dt);
			target.localScale = new Vector3(_from.x + (_x - _from.x) * part, _from.y + (_y - _from.y) * part, target.localScale.z);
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
