using Bombe;
using UnityEngine;

namespace Bombe
{
	/// <summary>
	/// The leftover time from Update is reported separately from IsComplete.
	/// </summary>
	public interface Behavior
	{
		/// <summary>
		/// Update the action/object
		/// </summary>
		/// <param name="dt">Delta Time</param>
		/// <returns>Amount of dt not used by the action/object</returns>
		float Update(float dt);
		
		/// <summary>
		/// Is the behavior/action complete
		/// </summary>
		bool IsComplete();
	}
}
