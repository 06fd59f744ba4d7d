using System;
using UnityEngine;

namespace Bombe
{
	/// <summary>
	/// Calls a function once per run and takes no time.
	/// </summary>
	public class CallFunction : IAction
	{
		private Action _function;

		public CallFunction(Action function)
		{
			_function = function;
		}

		public float Update(float dt, GameObject actor)
		{
			_function();
			return dt;
		}
	}
}
