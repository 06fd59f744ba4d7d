using UnityEngine;

namespace Bombe
{
	/// <summary>
	/// Turns the actor's local z rotation from where it is when it starts to an angle, eased. The
	/// angle is not wrapped, so the caller picks the way round.
	/// </summary>
	public class RotateTo : IAction
	{
		private float _angle;
		private float _seconds;
		private EaseFunction _easing;
		private Tween _tween;

		public RotateTo(float angle, float seconds, EaseFunction easing = null)
		{
			_angle = angle;
			_seconds = seconds;
			_easing = easing;
		}

		public float Update(float dt, GameObject actor)
		{
			Transform target = actor.transform;
			if (_tween == null)
			{
				_tween = new Tween(target.localEulerAngles.z, _angle, _seconds, _easing);
			}
			Vector3 angles = target.localEulerAngles;
			target.localEulerAngles = new Vector3(angles.x, angles.y, _tween.Update(dt));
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
