/*
 * Spawns waves of three swipeable saucers picked at random from the supplied records, and later
 * drops their shields. Initialize sets a pending-wave flag, so the first wave appears on the first
 * Step in which the physics system's item list is empty; each spawn raises generatedNew for one
 * loop. HackCompleted defers the shield drop to the next Step, which lowers the shields of every
 * saucer, raises hackCompleted for one loop and enables mouse input and saucer-swipe processing.
 * Generate queues another wave until totalWaves is reached, except in dojo mode, where it always
 * queues one; otherwise it sets gameComplete. OnEndOfLoop clears both one-loop flags.
 */
using System;
using Bombe;
using UnityEngine;
public class GenerateSaucerSystem : Bombe.Disposable, IEndLoopSystem, ISystem
{ 
	protected SystemManager _manager;
	/// <summary>
	/// Fixed seed: the sequence of picked saucer records repeats from run to run, while spawn
	/// height still comes from Unity's random.
	/// </summary>
	protected System.Random _rand = new System.Random(234235);
	public int totalWaves = 3;
	
	protected bool _generateNew = false;
	protected ItemRecord[] _saucerRecords;
	protected BoardGeneratorSystem _gameBoard;
	protected ProcessSwipesSystem _swipeSystem;
	protected SoundSystem _sound;
	
	public bool generatedNew = false;
	public bool hackCompleted = false;
	protected bool _completeNextFrame = false;
	public int currentWave = 0;
	
	public bool gameComplete = false;
	
	public GenerateSaucerSystem(ItemRecord[] saucerRecords)
	{
		_saucerRecords = saucerRecords;
	}
	
	public void Initialize(SystemManager manager)
	{
		_manager = manager;
		_swipeSystem = manager.Get<ProcessSwipesSystem>();
		_gameBoard = manager.Get<BoardGeneratorSystem>();
		_sound = manager.Get<SoundSystem>(false);
		
		_generateNew = true;
		
		if (_sound != null)
		{
			_sound.manager.AddClip(Resources.Load<AudioClip>("SFX/kraang_forcefield_shutdown"), "shieldsDown", "sfx");	
		}
	}
	
	public void Step()
	{
		if (_completeNextFrame)
		{
			_completeNextFrame = false;
			
			// Walking backwards, the body sees indices Count-1 down to 0; numSwipes drops from the
			// Int32.MaxValue given at spawn to 1.
			int i = _swipeSystem.swipeables.Count;
			while (i-->0)
			{				
				Swipeable swipeable = _swipeSystem.swipeables[i];
				swipeable.numSwipes = 1;
				
				Saucer saucer = swipeable.GetComponent<Saucer>();
				saucer.shieldsUp = false;
				saucer.AnimateShieldDown();
			}
			
			if (_sound != null) _sound.manager.Play("shieldsDown", 0.5f);
			
			hackCompleted = true;
			
			MouseInputSystem mouse = _manager.Get<MouseInputSystem>(false);
			if (mouse != null) mouse.enabled = true;
			
			ProcessSaucerSwipeSystem sys = _manager.Get<ProcessSaucerSwipeSystem>();
			sys.enabled = true;
		}
		
		// A queued wave waits here until the physics system holds no items, so the new saucers
		// never join leftover ones.
		if ( _generateNew && _manager.Get<SimulatePhysicsSystem>().items.Count == 0)
		{
			currentWave++;
			
			_generateNew = false;
			generatedNew = true;
			
			// Three saucers per wave; with i running 2, 1, 0 the x positions are 3.84, 0.14 and
			// -3.56.
			int i = 3; 
			while (i-->0)
			{
				ItemRecord record = _saucerRecords[_rand.Next(_saucerRecords.Length)];
	           	
	           	GameObject obj = GameObject.Instantiate(record.startResource);
	           	Swipeable swipeable = obj.AddComponent<Swipeable>();
				swipeable.numSwipes = Int32.MaxValue;
				swipeable.itemMeta = GameObject.Instantiate(record);
				
				obj.transform.position = new Vector3(-3.56f + i * 3.7f, UnityEngine.Random.Range(8.0f, 8.5f), 5.0f);
	           	
	           	swipeable.SetSystem(_manager.Get<ProcessSwipesSystem>());
			}
		}  
	}
	
	public void Generate()
	{
		// Example with totalWaves 3: Generate after waves 1 and 2 queues a wave, but after wave 3
		// currentWave equals 3 and gameComplete is set instead.
		if (GlobalSystems.Get<DojoSystem>().isDojo._ == true || currentWave < totalWaves)
		{
			_generateNew = true;
		}
		else
		{
			gameComplete = true;
		}
	}
	
	public void HackCompleted()
	{
		_completeNextFrame = true;
	}
	
	public void OnEndOfLoop()
	{
		hackCompleted = false;
		generatedNew = false;
	}
	
	public void Dispose()
	{
		_manager = null;
		_saucerRecords = null;
		_gameBoard = null;
		_swipeSystem = null;
	}
}
