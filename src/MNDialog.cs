/*
 * Declares the cameo turtle choices and the dialog result codes.
 */
using UnityEngine;

[System.Serializable]
public enum CameoTurtle
{
    Leo = 0,
    Raph = 1,
    Donnie = 2,
    Mikey = 3
}

public enum MNDialogResult
{
	YES = 0, NO = 1,
	RATED = 2, REMIND = 3, DECLINED = 4,
	CLOSED=5
}
