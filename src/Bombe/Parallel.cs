using System.Collections.Generic;
using UnityEngine;

namespace Bombe
{
	/// <summary>
	/// Runs its actions together and completes when the last of them completes, returning the
	/// time that one left unused. Starts over when run again after completing.
	/// </summary>
	public class Parallel : IAction, Disposable
	{
		private List<IAction> _actions;
		private List<IAction> _running = new List<IAction>();
		private bool _started;

		public Parallel(params IAction[] actions)
		{
			_actions = new List<IAction>(actions);
		}

		public void Add(IAction action)
		{
			_actions.Add(action);
			if (_started)
			{
				_running.Add(action);
			}
		}

		public float Update(float dt, GameObject actor)
		{
			if (!_started)
			{
				_started = true;
				_running.AddRange(_actions);
			}
			float unused = dt;
			int i = 0;
			while (i < _running.Count)
			{
				float left = _running[i].Update(dt, actor);
				if (left < 0)
				{
					i++;
				}
				else
				{
					_running.RemoveAt(i);
					unused = Mathf.Min(unused, left);
				}
			}
			if (_running.Count > 0)
			{
				return -1;
			}
			_started = false;
			return unused;
		}

		/// <summary>
		/// Disposes the actions that hold something and starts over on the next run.
		/// </summary>
		public void Dispose()
		{
			_started = false;
			_running.Clear();
			foreach (IAction action in _actions)
			{
				Disposable disposable = action as Disposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}
	}
}
