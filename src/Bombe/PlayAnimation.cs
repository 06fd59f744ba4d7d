using UnityEngine;

namespace Bombe
{
	/// <summary>
	/// Plays an Animator state and completes when that state has played through, judged from the
	/// Animator's own state (it keeps its own time, which may be unscaled), not from dt.
	/// </summary>
	public class PlayAnimation : IAction
	{
		private Animator _animator;
		private string _stateName;
		private int _layer;
		private bool _holdLastFrame;
		private bool _started;

		/// <param name="layer">-1 plays the state on the first layer holding it; layer 0 is watched.</param>
		/// <param name="holdLastFrame">Sets the Animator's speed to 0 when the state ends, so it
		/// stays on its last frame until the speed is set back.</param>
		public PlayAnimation(Animator animator, string stateName, int layer = -1, bool holdLastFrame = false)
		{
			_animator = animator;
			_stateName = stateName;
			_layer = layer;
			_holdLastFrame = holdLastFrame;
		}

		public float Update(float dt, GameObject actor)
		{
			if (!_started)
			{
				_started = true;
				_animator.Play(_stateName, _layer);
				return -1;
			}
			AnimatorStateInfo state = _animator.GetCurrentAnimatorStateInfo(_layer < 0 ? 0 : _layer);
			if (state.IsName(_stateName) && state.normalizedTime < 1)
			{
				return -1;
			}
			_started = false;
			if (_holdLastFrame)
			{
				_animator.speed = 0;
			}
			return 0;
		}
	}
}
