using UnityEngine;

namespace Bombe
{
	/// <summary>
	/// The actor is passed on each call rather than held by the action.
	/// </summary>
	public interface IAction
	{
		/// <summary>
		/// Update the action taking the gameObject as a parameter
		/// </summary>
		/// <param name="dt">Delta Time</param>
		/// <param name="actor">GameObject this action is effecting</param>
		/// <returns>Amount of dt not used by the action</returns>
		float Update(float dt, GameObject actor);
	}
}
