/*
 * Holds the runtime state of an incoming item: hidden, unserialized flags and timers, plus
 * configurable start and target positions and spin. Awake registers it with the engine's
 * ProcessIncomingHazardSystem, and OnDestroy only clears the engine reference.
 */
using UnityEngine;

public class IncomingItem : MonoBehaviour
{
	[System.NonSerialized]
	[HideInInspector]
	public bool isStuckToScreen = false;

	[System.NonSerialized]
	[HideInInspector]
	public bool destroyFlag = false;

	[System.NonSerialized]
	[HideInInspector]
	public bool warningFlag = false;

	[System.NonSerialized]
	[HideInInspector]
	public float timeStuck = 0;

	[System.NonSerialized]
	[HideInInspector]
	public float elapsed = 0;

	[System.NonSerialized]
	[HideInInspector]
	public bool autoRotate = false;

	[System.NonSerialized]
	[HideInInspector]
	public float timeToTarget = 3f;

	public bool shouldStickToScreen = true;

	public Vector3 targetPosition;
	public Vector3 startPosition;
	public Vector3 angularVelocity;

	public LevelSystems engine;

	void Awake()
	{
		// engine must already be set when Awake runs, for example from the prefab; otherwise the
		// item is never registered.
		if(engine != null)
		{
			ProcessIncomingHazardSystem system = engine.systems.Get<ProcessIncomingHazardSystem>(true);
			system.AddItem(this);
		}
	}

    void OnDestroy()
    {
        engine = null;
    }
}
