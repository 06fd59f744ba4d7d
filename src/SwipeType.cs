using UnityEngine;

/// <summary>
/// Values may be stored by position in serialized assets, so new members belong at the end.
/// </summary>
public enum SwipeType
{
	simple,  				// a simple swipe
	ignoreV,				// ignore vertical swipes
	ignoreH,				// ignore horizontal swipes
	magnetic				// the swipe is magnetic, the first slice (in gesture length) effects the item
}
