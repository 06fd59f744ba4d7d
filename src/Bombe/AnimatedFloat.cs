using System;

namespace Bombe
{
	/// <summary>
	/// A float driven by a Behavior (a Tween from AnimateTo) on each Update, which its owner calls.
	/// Setting the value directly ends the behavior.
	/// </summary>
	public class AnimatedFloat : Value<float>
	{
		private Behavior _behavior;

		public AnimatedFloat(float value, Action<float, float> listener = null) : base(value, listener)
		{
		}

		public override float _
		{
			set
			{
				_behavior = null;
				base._ = value;
			}
		}

		/// <summary>
		/// Null when nothing animates the value; setting it replaces the running behavior.
		/// </summary>
		public Behavior behavior
		{
			get { return _behavior; }
			set { _behavior = value; }
		}

		/// <summary>
		/// Applies the behavior's value; a behavior that completes is cleared first, so a listener
		/// may start the next one.
		/// </summary>
		public void Update(float dt)
		{
			if (_behavior != null)
			{
				Behavior behavior = _behavior;
				float value = behavior.Update(dt);
				if (behavior.IsComplete())
				{
					_behavior = null;
				}
				base._ = value;
			}
		}

		/// <summary>
		/// Tweens from the current value; calling it again restarts from wherever the value is.
		/// </summary>
		public void AnimateTo(float to, float seconds, EaseFunction easing = null)
		{
			_behavior = new Tween(_, to, seconds, easing);
		}
	}
}
