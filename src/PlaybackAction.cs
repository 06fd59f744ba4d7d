/*
 * ScriptableObject base for an action tied to a frame number; Execute does nothing unless
 * overridden.
 */
using UnityEngine;

public abstract class PlaybackAction : ScriptableObject
{
	public int frame;
	
	public virtual void Execute(SystemManager manager)
	{
	}
}
