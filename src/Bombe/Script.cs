using UnityEngine;

namespace Bombe
{
	/// <summary>
	/// Runs actions on its GameObject (the actor) every Update with scaled time, or every
	/// FixedUpdate with the fixed step; added at run time with AddComponent&lt;Script&gt;().
	/// </summary>
	public class Script : MonoBehaviour
	{
		private ScriptRunner _runner = new ScriptRunner();
		private bool _useFixedUpdate;
		private bool _destroyOnComplete;

		public Script UseFixedUpdate(bool useFixedUpdate = true)
		{
			_useFixedUpdate = useFixedUpdate;
			return this;
		}

		/// <summary>
		/// Removes this component once no action is left running.
		/// </summary>
		public Script DestroyOnComplete(bool destroyOnComplete = true)
		{
			_destroyOnComplete = destroyOnComplete;
			return this;
		}

		public void Run(IAction action)
		{
			_runner.Run(action);
		}

		public void StopAll()
		{
			_runner.Stop();
		}

		/// <summary>
		/// Runs one update with no time passing, so actions of zero length apply at once.
		/// </summary>
		public void ForceUpdate()
		{
			Advance(0);
		}

		void Update()
		{
			if (!_useFixedUpdate)
			{
				Advance(Time.deltaTime);
			}
		}

		void FixedUpdate()
		{
			if (_useFixedUpdate)
			{
				Advance(Time.fixedDeltaTime);
			}
		}

		private void Advance(float dt)
		{
			_runner.Update(dt, gameObject);
			if (_destroyOnComplete && !_runner.running)
			{
				_destroyOnComplete = false;
				Destroy(this);
			}
		}
	}
}
