/*
 * Holds one pipe piece's allowed states, starting state, size asset, observable current state and
 * distractor ID (-1 by default), plus flip and target-rotation values that are not serialized.
 */
using UnityEngine;
using Bombe;

public class PipeNode : MonoBehaviour {
	public int[] states;
	public int initialState;
	public PipeSize pipeSize;
	public Value<int> state = new Value<int>(0);
	public int m_distractorID=-1;

	[System.NonSerialized]
	[HideInInspector]
	public bool flipped;

	[System.NonSerialized]
	[HideInInspector]
	public float targetRotation;

	[HideInInspector]
	public bool distractorEnabled;
}
