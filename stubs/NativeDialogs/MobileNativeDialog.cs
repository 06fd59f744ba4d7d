// Stands in for the native dialog plug-in (MobileNativeDialog, MobileNativeMessage): a dialog prints
// `[dialog] TITLE: TEXT` and stays open until the host answers it with MobileNativeDialog.Answer (the player's `answer`).
using System;
using System.Collections.Generic;
using UnityEngine;

public class MobileNativeDialog
{
	// The open dialogs, the newest last (it is on top, so it is answered first).
	static readonly List<Action<bool>> _open = new List<Action<bool>>();

	public event Action<MNDialogResult> OnComplete;

	public MobileNativeDialog(string title, string message)
	{
		Open(title, message, yes => { if (OnComplete != null) OnComplete(yes ? MNDialogResult.YES : MNDialogResult.NO); });
	}

	internal static void Open(string title, string message, Action<bool> answer)
	{
		Engine.Print("[dialog] " + title + ": " + message);
		_open.Add(answer);
	}

	// Host hook: answers the open dialog (yes or no; a message is closed either way); false when none is open.
	public static bool Answer(bool yes)
	{
		if (_open.Count == 0) return false;
		var answer = _open[_open.Count - 1];
		_open.RemoveAt(_open.Count - 1);
		answer(yes);
		return true;
	}
}

public class MobileNativeMessage
{
	public MobileNativeMessage(string title, string message)
	{
		MobileNativeDialog.Open(title, message, yes => { });
	}
}
