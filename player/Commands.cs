using System;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Hooks that other parts set for the player's commands.
	/// </summary>
	public static class Commands
	{
		static Action<bool> _answer;

		/// <summary>
		/// Answers the open native dialog (true = yes). Whoever opens a dialog sets it; the player clears it before
		/// calling it, so the call may open the next dialog. While it is unset, it answers the native dialog stand-in's
		/// open dialog (MobileNativeDialog.Answer), and `answer` prints "no dialog open" when none is.
		/// </summary>
		public static Action<bool> Answer
		{
			get { return _answer ?? AnswerNativeDialog; }
			set { _answer = value; }
		}

		static void AnswerNativeDialog(bool yes)
		{
			if (!MobileNativeDialog.Answer(yes))
				Engine.Print("no dialog open");
		}
	}
}
