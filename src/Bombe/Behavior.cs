namespace Bombe
{
	/// <summary>
	/// Update returns the current value (as Tween does for AnimatedFloat and AlphaTo); completion
	/// is reported separately by IsComplete.
	/// </summary>
	public interface Behavior
	{
		/// <summary>
		/// Update the action/object
		/// </summary>
		/// <param name="dt">Delta Time</param>
		/// <returns>The value after this update</returns>
		float Update(float dt);
		
		/// <summary>
		/// Is the behavior/action complete
		/// </summary>
		bool IsComplete();
	}
}
