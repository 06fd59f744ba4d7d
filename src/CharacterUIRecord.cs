/*
 * Stores one character's presentation data as a Unity asset, with getters that pick head sprites
 * by fixed array position.
 */
using UnityEngine;

public class CharacterUIRecord : ScriptableObject
{

	public string characterName;
	public Color swordStartColor;
	public Color swordEndColor;
	public AudioClip[] swordHitSound;
	/// <summary>
	/// Slot order is fixed: indexes 0 to 4 are read by the five getters in declaration order, and a
	/// short array makes the getters past its end return null.
	/// </summary>
	public Sprite[] turtleHeadSprites;

	public Sprite GetDefault()
	{
		if (turtleHeadSprites.Length >= 1)
		{
			return turtleHeadSprites[0];
		}
		return null;
	}
	public Sprite GetSilly()
	{
		if (turtleHeadSprites.Length >= 2)
		{
			return turtleHeadSprites[1];
		}
		return null;
	}
	public Sprite GetConfused()
	{
		if (turtleHeadSprites.Length >= 3)
		{
			return turtleHeadSprites[2];
		}
		return null;
	}
	public Sprite GetHappy()
	{
		if (turtleHeadSprites.Length >= 4)
		{
			return turtleHeadSprites[3];
		}
		return null;
	}
	public Sprite GetSerious()
	{
		if (turtleHeadSprites.Length >= 5)
		{
			return turtleHeadSprites[4];
		}
		return null;
	}
}
