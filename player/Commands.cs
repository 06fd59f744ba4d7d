using System;

namespace Player
{
	/// <summary>
	/// Hooks that other parts set for the player's commands.
	/// </summary>
	public static class Commands
	{
		/// <summary>
		/// Answers the open native dialog (true = yes). Whoever opens a dialog sets it; the player clears it before
		/// calling it, so the call may open the next dialog. While it is null, `answer` prints "no dialog open".
		/// </summary>
		public static Action<bool> Answer;
	}
}
