/*
 * Spawns random items on a frame schedule. Step counts frames and, when the count reaches the
 * scheduled frame, launches one of the registered records upward from below the screen. It then
 * schedules the next spawn a random gap later. spawnedItems lists the ids spawned during the
 * current step, and nothing spawns while paused or before any record is added.
 */
using System;
using System.Collections.Generic;
using Bombe;
using UnityEngine;
using LANNEVAN.Util;

public class SpawnSwipeableSystem : Disposable, IStepSystem, ISystem
{
	private SystemManager _manager;
	private int _nextFrame;
	private System.Random _random;
	private SimulatePhysicsSystem _physics;
	public List<string> spawnedItems = new List<string>();
	public int minFrameRate = 30;
	public int maxFrameRate = 100;
	private int _seed = 32351651;
	private int _frameNum;
	private Vector3 _minSpawn = new Vector3(-7.0f, -6.5f, 0.0f);
	private Vector3 _maxSpawn = new Vector3(7.0f, -6.5f, 0.0f);
	private float _minHeight = 5.0f;
	private float _maxHeight = 10.0f;
	private List<ItemRecord> _records = new List<ItemRecord>();
	private bool _isRunning = true;

	public SpawnSwipeableSystem() {
	}

	public void Initialize (SystemManager manager) {
		// The generator is rebuilt from the stored seed before the first gap is drawn, so the
		// spawn schedule repeats between runs.
		ResetRandom();
		_manager = manager;
		_physics = manager.Get<SimulatePhysicsSystem>();
		_nextFrame = _random.Next(minFrameRate, maxFrameRate);
	}

	public void Step () {
		if (!_isRunning || _records.Count == 0) {
			return;
		}
		// Cleared only while running, so a paused system still reports the spawns of its last
		// running step.
		spawnedItems.Clear();
		if (_frameNum >= _nextFrame) {
			SpawnRecord(_records[_random.Next(0, _records.Count)] );
			// Gaps are drawn from [minFrameRate, maxFrameRate) because Next's upper bound is
			// exclusive; a spawn at frame 40 with a gap of 55 schedules the next at frame 95.
			_nextFrame += _random.Next(minFrameRate, maxFrameRate);
		}
		_frameNum++;
	}

	public void SpawnRecord (ItemRecord template, bool unswipeable = false){
		Vector3 spawnPos = _random.NextVector3Range(_minSpawn,  _maxSpawn);
		Vector3 posOffset = Camera.main.transform.position - spawnPos;
		
		GameObject go = UnityEngine.Object.Instantiate(template.startResource) as GameObject;

		Swipeable swipable = go.AddComponent< Swipeable >();
		// Each item gets its own copy of the record, so changes to one item don't reach the
		// template.
		swipable.itemMeta = UnityEngine.Object.Instantiate(template) as ItemRecord;
		// Adding 1 makes maxSwipes inclusive.
		swipable.numSwipes = _random.Next(template.minSwipes, template.maxSwipes + 1);
		swipable.type = template.type;
		swipable.unswipeable = unswipeable;
		go.GetComponent<Collider>().isTrigger = true;
		swipable.SetSystem(_manager.Get<ProcessSwipesSystem>());
		
		// An explicit null check: a missing component can be a fake null that ?? would take.
		SimPhysics phys = go.GetComponent<SimPhysics>();
		if (phys == null) phys = go.AddComponent< SimPhysics >();
		// Only the random half is scaled: a draw of 0.5 with multiplier 2 gives a mass of 0.5 +
		// 0.5 = 1.0.
		phys.mass = .5f +(float)_random.NextDouble()*.5f * template.massMultiplyer;
		phys.angularVelocity = _random.NextVector3Range(template.angularVelocityMin, template.angularVelocityMax);
		phys.SetPhysicsSystem(_physics);
		Vector3 velocity = new Vector3();
		float xPos = _minSpawn.x / 2.0f + _random.NextFloat() * _maxSpawn.x;
		velocity.x = xPos + posOffset.x;
		velocity.y = PhysicsHelper.CalculateVerticalVelocityForHeight(_minHeight + (_maxHeight - _minHeight) *_random.NextFloat() , _physics.gravity, _manager.stepDeltaTime, phys.mass);
		phys.velocity = velocity;
		
		
		
		go.transform.position = spawnPos;
		spawnedItems.Add( template.id);
	}
	
	public void Pause(){
		_isRunning = false;
	}
	
	public void Resume(){
		_isRunning = true;
	}

	public void AddRecord(ItemRecord record){
		_records.Add(record);
	}

	public void RemoveRecord(ItemRecord record){
		_records.Remove(record);
	}
	
	public void Dispose () {
		_records.Clear();
	}
	
	public void ResetRandom(int seed = -1){
		// A negative seed keeps the stored one, so the default call replays the same sequence.
		if(seed > -1){
			_seed = seed;
		}
		_random = new System.Random(_seed);
	}
}
