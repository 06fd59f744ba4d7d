/*
 * MatchesAny returns true if the type equals any given value; an empty list gives false.
 */
using UnityEngine;

public static class SwipeTypeExtensions
{
	public static bool MatchesAny(this SwipeType type, params SwipeType[] list)
	{
		for(int i = 0; i < list.Length; i++)
		{
			if(type.Equals(list[i]))
			{
				return true;
			}
		}

		return false;
	}
}
