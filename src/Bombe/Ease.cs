/*
 * Curves that map progress t to an eased fraction, passed as EaseFunction to Tween, which calls
 * them with elapsed over duration only while incomplete.
 */
using UnityEngine;

namespace Bombe
{
	/// <summary>
	/// Easing functions for EaseFunction parameters: each maps 0 to 0 and 1 to 1; Back and Bounce
	/// leave the 0 to 1 range in between.
	/// </summary>
	public static class Ease
	{
		private const float BACK = 1.70158f;

		public static float QuadIn(float t)
		{
			return t * t;
		}

		public static float QuadOut(float t)
		{
			return t * (2 - t);
		}

		public static float SineIn(float t)
		{
			return 1 - Mathf.Cos(t * Mathf.PI / 2);
		}

		public static float SineOut(float t)
		{
			return Mathf.Sin(t * Mathf.PI / 2);
		}

		public static float SineInOut(float t)
		{
			return (1 - Mathf.Cos(t * Mathf.PI)) / 2;
		}

		public static float BackIn(float t)
		{
			return t * t * ((BACK + 1) * t - BACK);
		}

		public static float BackOut(float t)
		{
			// Shifting t by one makes this 1 - BackIn(1 - t), the mirror of BackIn.
			t -= 1;
			return t * t * ((BACK + 1) * t + BACK) + 1;
		}

		public static float BounceOut(float t)
		{
			// Four parabolas scaled by 7.5625 (2.75 squared); the first reaches 1 at t = 1/2.75.
			if (t < 1 / 2.75f)
			{
				return 7.5625f * t * t;
			}
			if (t < 2 / 2.75f)
			{
				t -= 1.5f / 2.75f;
				return 7.5625f * t * t + 0.75f;
			}
			if (t < 2.5f / 2.75f)
			{
				t -= 2.25f / 2.75f;
				return 7.5625f * t * t + 0.9375f;
			}
			// At t = 1, t becomes 0.125/2.75, giving 0.015625 + 0.984375 = 1.
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}
}
