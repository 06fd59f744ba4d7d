using System.Collections.Generic;
using UnityEngine;

namespace Bombe
{
	/// <summary>
	/// Runs its actions one after another, handing the time one leaves unused to the next in the
	/// same update. Starts over when run again after completing.
	/// </summary>
	public class Sequence : IAction, Disposable
	{
		private List<IAction> _actions;
		private int _index;

		public Sequence(params IAction[] actions)
		{
			_actions = new List<IAction>(actions);
		}

		public void Add(IAction action)
		{
			_actions.Add(action);
		}

		public float Update(float dt, GameObject actor)
		{
			while (_index < _actions.Count)
			{
				float unused = _actions[_index].Update(dt, actor);
				if (unused < 0)
				{
					return -1;
				}
				dt = unused;
				_index++;
			}
			_index = 0;
			return dt;
		}

		/// <summary>
		/// Disposes the actions that hold something and starts over on the next run.
		/// </summary>
		public void Dispose()
		{
			_index = 0;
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
