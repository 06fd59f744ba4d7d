using UnityEngine;

namespace Bombe
{
	/// <summary>
	/// Runs an action count times in a row (-1: until stopped), passing unused time on to the
	/// next run. A run forever that takes no time waits for the next update before starting again.
	/// </summary>
	public class Repeat : IAction, Disposable
	{
		private IAction _action;
		private int _count;
		private int _runs;

		/// <param name="count">The number of runs; -1 repeats with no end.</param>
		public Repeat(IAction action, int count = -1)
		{
			_action = action;
			_count = count;
		}

		public float Update(float dt, GameObject actor)
		{
			if (_count == 0)
			{
				return dt;
			}
			while (true)
			{
				float unused = _action.Update(dt, actor);
				if (unused < 0)
				{
					return -1;
				}
				_runs++;
				if (_count > 0 && _runs >= _count)
				{
					_runs = 0;
					return unused;
				}
				if (_count < 0 && unused >= dt)
				{
					return -1;
				}
				dt = unused;
			}
		}

		public void Dispose()
		{
			_runs = 0;
			Disposable disposable = _action as Disposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
	}
}
