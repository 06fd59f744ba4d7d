using System;
using UnityEngine;

namespace Bombe
{
	
	/// <summary>
	/// Fades to an alpha: a CanvasGroup's, or else that of the material of the first Renderer on
	/// the transform or its children, or failing that of the first CanvasRenderer there.
	/// </summary>
	public class AlphaTo : IAction
	{
		
		private Tween _tween;
		private Transform _transform;
		private Renderer _renderer;
		private CanvasRenderer _canvasRenderer;
		private CanvasGroup _canvasGroup;
		private float _to;
		private float _seconds;
		private EaseFunction _easing;
		private Action<float> _applyAlpha;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Bombe.AlphaTo"/> class.
		/// </summary>
		/// <param name="transform">Any transform in the hierarchy.</param>
		/// <param name="to">Target alpha value, between 0 and 1.</param>
		/// <param name="seconds">Duration in seconds.</param>
		/// <param name="easing">Easing function.</param>
		public AlphaTo ( Transform transform, float to, float seconds, EaseFunction easing  = null )
		{
			_transform = transform;
			_to = to;
			_seconds = seconds;
			_easing = easing;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Bombe.AlphaTo"/> class.
		/// </summary>
		/// <param name="canvasGroup">Canvas group.</param>
		/// <param name="to">Target alpha value, between 0 and 1.</param>
		/// <param name="seconds">Duration in seconds.</param>
		/// <param name="easing">Easing function.</param>
		public AlphaTo ( CanvasGroup canvasGroup, float to, float seconds, EaseFunction easing  = null )
		{
			_canvasGroup = canvasGroup;
			_to = to;
			_seconds = seconds;
			_easing = easing;
		}
		
		public float Update( float dt, GameObject actor )
		{
			// The tween is built on the first Update rather than in the constructor, so the
			// starting alpha is read when the action actually runs.
			if ( _tween == null )
			{
				float from = 0;
				if ( _canvasGroup == null )
				{
					// A Renderer found in the children takes precedence over a CanvasRenderer;
					// only the first match is faded.
					_renderer = _transform.GetComponentInChildren<Renderer>();
					if ( _renderer != null )
					{
						_applyAlpha = SetAlphaMaterial;
						from = _renderer.material.color.a;
					}
					else
					{
						_canvasRenderer = _transform.GetComponentInChildren<CanvasRenderer>();
						if ( _canvasRenderer != null )
						{
							from = _canvasRenderer.GetAlpha();
							_applyAlpha = SetAlphaCanvas;
						}
					}
				}
				else
				{
					_applyAlpha = SetAlphaCanvasGroup;
					from = _canvasGroup.alpha;
				}

				_tween = new Tween( from, _to, _seconds, _easing );
			}
			
			// Clamping keeps easings that overshoot within the valid 0 to 1 alpha range.
			float alpha = Mathf.Clamp( _tween.Update(dt), 0, 1 );
			
			_applyAlpha( alpha );
						
			if ( _tween.IsComplete() )
			{
				// With seconds 1, elapsed 1.05 and dt 0.1, unusedSeconds is 0.05: that part of dt
				// was not needed and 0.05 is returned, as IAction.Update asks (at most dt).
				float unusedSeconds = _tween.elapsed - _seconds;
				// Clearing the tween lets a rerun start again from the current alpha.
				_tween = null;
				return Mathf.Clamp(unusedSeconds, 0, dt);
			}
			
			// By returning a value < 0 the sequence understands this
			// task to still be in process.
			return -1;
		}
		
		protected void SetAlphaCanvas( float value )
		{
			_canvasRenderer.SetAlpha( value );
		}
		
		protected void SetAlphaCanvasGroup( float value )
		{
			_canvasGroup.alpha = value;
		}
		
		protected void SetAlphaMaterial( float value )
		{
			// Color is a struct, so the modified copy must be assigned back to take effect.
			Color c = _renderer.material.color;
			c.a = value;
			_renderer.material.color = c;
		}
		
	} // AlphaTo
	
} // namespace
