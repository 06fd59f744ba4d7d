/*
 * Marks an object as swipeable and keeps it registered with ProcessSwipesSystem from Start until
 * it is destroyed. The system comes from SetSystem or, failing that, from the engine's systems.
 * When itemMeta is set, its type overrides the type chosen in the inspector.
 */
using System;
using UnityEngine;

public class Swipeable : MonoBehaviour
{
	public LevelSystems 		engine;
	public SwipeType			type;

	[NonSerialized]
	[HideInInspector]
	public int					totalSwipes;

	[NonSerialized]
	[HideInInspector]
	public string				prevState;

	[NonSerialized]
	[HideInInspector]
	public bool					swipeInside;

	[NonSerialized]
	[HideInInspector]
	public bool					swipeRegistered;

	[NonSerialized]
	[HideInInspector]
	public Collider				collider;

	[NonSerialized]
	[HideInInspector]
	public SwipeHit?			hit;

	[NonSerialized]
	[HideInInspector]
	public float				cooldownTime;

	public ItemRecord			itemMeta;

	private ProcessSwipesSystem	_swipeSystem;

	public bool					m_notSpawned;
	public bool					unswipeable;
	/// <summary>
	/// DestructSwipeableSystem destroys the item once this value is zero or less after a triggered
	/// swipe.
	/// </summary>
	public int					numSwipes = 1;

	[NonSerialized]
	[HideInInspector]
	public string				triggeredBy = "Standard";

	/// <summary>
	/// -1 means no variant. Any other value is an index into itemMeta.endVariants, used to choose
	/// the destruction remains.
	/// </summary>
	public int					variant = -1;

	void Start()
	{
		if(_swipeSystem == null && engine != null)
		{
			_swipeSystem = engine.systems.Get<ProcessSwipesSystem>(false);
		}

		if(_swipeSystem != null)
		{
			_swipeSystem.AddItem(this);
		}

		if(itemMeta != null)
		{
			type = itemMeta.type;
		}

		collider = GetComponent<Collider>();
	}

	/// <summary>
	/// This must be called before Start to count for registration, as the spawners do right after
	/// AddComponent.
	/// </summary>
	public void SetSystem(ProcessSwipesSystem swipeSystem)
	{
		_swipeSystem = swipeSystem;
	}

	public void ForceSwipe()
	{
		_swipeSystem.ForceSwipe(this);
	}

	void OnDestroy()
	{
		if(_swipeSystem != null)
		{
			_swipeSystem.RemoveItem(this);
		}
	}
}
