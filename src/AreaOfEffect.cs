/*
 * Registers this effect with a ProcessAOESystem in Start and removes it again in OnDestroy, where
 * both the system and engine references are cleared.
 */
using UnityEngine;

public class AreaOfEffect : MonoBehaviour
{
    public LevelSystems engine;
	[System.NonSerialized]
	[HideInInspector]
	public bool destroyFlag = false;

	public float radius = 1f;
	public bool destroyAfterCollision = true;

	[System.NonSerialized]
	[HideInInspector]
	public int aliveFrames = 30;

    public string triggerName;
    public bool setNumSwipesToZero = false;

    protected ProcessAOESystem _aoeSystem;
	
	// Use this for initialization
	void Start ()
	{
		// A system given through SetSystem before Start takes priority; otherwise one is looked up
		// from engine, and nothing is registered if both are missing.
		if(_aoeSystem == null && engine != null)
		{
			_aoeSystem = engine.systems.Get<ProcessAOESystem>(false);
		}
		
		if(_aoeSystem != null)
		{
			_aoeSystem.AddItem(this);
		}
	}

	public void SetSystem(ProcessAOESystem system)
	{
		_aoeSystem = system;
	}

	void OnDestroy()
	{
		if(_aoeSystem != null)
		{
			_aoeSystem.RemoveItem(this);

			_aoeSystem = null;
            engine = null;
		}
	}
}
