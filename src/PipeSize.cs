/*
 * Asset holding a pipe size's start and end positions.
 */
using UnityEngine;

[System.Serializable]
public class PipeSize : ScriptableObject
{
	public Vector3 start;
	public Vector3 end;
}
