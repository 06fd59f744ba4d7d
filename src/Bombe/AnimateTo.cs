using UnityEngine;

namespace Bombe
{
	/// <summary>
	/// Starts a tween on an AnimatedFloat and waits until it is over. The float's owner calls its
	/// Update, so this action only watches: it completes once the float's behavior is no longer
	/// its tween (completed, or replaced by another animation or a direct set).
	/// </summary>
	public class AnimateTo : IAction
	{
		private AnimatedFloat _target;
		private float _to;
		private float _seconds;
		private EaseFunction _easing;
		private Tween _tween;

		public AnimateTo(AnimatedFloat target, float to, float seconds, EaseFunction easing = null)
		{
			_target = target;
			_to = to;
			_seconds = seconds;
			_easing = easing;
		}

		public float Update(float dt, GameObject actor)
		{
			if (_tween == null)
			{
				_tween = new Tween(_target._, _to, _seconds, _easing);
				_target.behavior = _tween;
				return -1;
			}
			if (_target.behavior == _tween)
			{
				return -1;
			}
			// The time the owner ran past the end of the tween is handed on.
			float unused = _tween.elapsed - _seconds;
			_tween = null;
			return Mathf.Clamp(unused, 0, dt);
		}
	}
}
