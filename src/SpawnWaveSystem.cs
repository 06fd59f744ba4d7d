/*
 * Keeps the item records the game can spawn, both in one list and grouped by type, plus a weighted
 * set of waves that decide what to spawn. Step runs the current wave. Once that wave is complete
 * and no physics item is left, Step waits timeBetweenWaves and picks the next wave by weight.
 * GenerateSwipeable builds each item and records its id in spawnedItems for that step. The flags
 * newWaveStarted, waveEnded and itemListChanged are raised during the loop and cleared in
 * OnEndOfLoop, so other systems can read them for one loop.
 */
using System;
using System.Collections.Generic;
using LANNEVAN.Util;
using Bombe;
using UnityEngine;

public class SpawnWaveSystem : Disposable, IEndLoopSystem, IStepSystem, ISystem
{
	
	public bool enabled = true;
	public List<ItemRecord> records { get; private set; }
	public List<string> spawnedItems{get; private set;}
	/// <summary>
	/// Time between waves.
	/// </summary>
	public float timeBetweenWaves = 0.5f;
	public System.Random random {get; private set;}
	/// <summary>
	/// The item, variant and public generators share one seed but are separate instances, so draws
	/// for one purpose don't shift another's sequence; wave selection has its own seed.
	/// </summary>
	private System.Random _waveSelection;
	private System.Random _itemSelection;
	private System.Random _variantSelection;
	private int _seed = 32351651;
	private int _waveSeed = 65135;
	public readonly Vector3 minSpawnPos = new Vector3(-7.0f, -6.5f, 0.0f);
	public readonly Vector3 maxSpawnPos = new Vector3(7.0f, -6.5f, 0.0f);
	public readonly float minHeight = 5.0f;
	public readonly float maxHeight = 10.0f;
	public bool newWaveStarted;
	public bool waveEnded;
	public bool itemListChanged;
	public float elapsed;
	protected Dictionary< SwipeType, List<ItemRecord> > _sortedTypes;
	private WeightedList<Wave> _waves;
	private Wave _currentWave;
	private SimulatePhysicsSystem _physics;
	private SystemManager _manager;
	private GameClockSystem _clock;
	private SpineUpdateSystem _spine;

	public SpawnWaveSystem() {
		records = new List<ItemRecord>();
		spawnedItems = new List<string>();
		_sortedTypes = new Dictionary< SwipeType, List<ItemRecord> >();
	}
	
	public void Initialize (SystemManager manager) {
		ResetRandom();
		_manager = manager;
		_physics = manager.Get<SimulatePhysicsSystem>();
		_clock = manager.Get<GameClockSystem>(false);
		_spine = manager.Get<SpineUpdateSystem>(false);
		_waves = new WeightedList<Wave>(_waveSelection);
	}

	public SpawnWaveSystem AddWave(Wave wave, int weight = 1){
		_waves.Add(wave, weight);
		return this;
	}

	public T AddWave<T>(int weight = 1) where T : Wave
	{
		// T needs a constructor that takes this system as its only argument, or Activator throws
		// at run time.
		T wave = (T)Activator.CreateInstance(typeof(T), new object[] { this });
		AddWave(wave, weight);
		return wave;
	}

	public bool RemoveWave<T>() where T : Wave
	{
		// Walks backward so RemoveAt doesn't skip entries; only exact type matches are removed,
		// not subclasses.
		int i = _waves.Count;
		bool retVal = false;
		while(i-->0){
			if(_waves[i].GetType().Equals(typeof(T))){
				retVal = true;
				_waves.RemoveAt(i);
			}
		}
		return retVal;
	}

	public void Step () {
		spawnedItems.Clear();
		if ( !enabled || records.Count == 0 || _waves.Count == 0) {
			return;
		}
		float deltaTime = _clock != null? _clock.dt : _manager.stepDeltaTime;

		if(_currentWave == null){
			// The first wave is always the one at index 0, not a weighted pick.
			_currentWave = _waves[0];
			_currentWave.Start();
		}

		if( !_currentWave.isComplete){
			_currentWave.Update(deltaTime);
		}
		
		if(_currentWave.isComplete && _physics.items.Count == 0){
			// elapsed is 0 only on the first step after the wave finishes, so waveEnded rises once
			// per wave. With timeBetweenWaves 0.5 and a dt of 0.2, elapsed goes 0.2, 0.4, 0.6, and
			// the fourth step starts the next wave.
			if(elapsed == 0.0f){
				waveEnded = true;
			}
			
			if(elapsed < timeBetweenWaves){
				elapsed += deltaTime;
			}else{
				elapsed = 0;
				newWaveStarted = true;
				_currentWave = SelectNextWave();
				
				// If no wave is selected, the next Step falls back to the wave at index 0.
				if(_currentWave != null){
					_currentWave.Start();
				}
			}
		}
	}

	public void OnEndOfLoop ()
	{
		newWaveStarted = false;
		waveEnded = false;
		itemListChanged = false;
	}
	
	public Wave SelectNextWave () {
		return _waves.Select( );
	}
	
	public GameObject GenerateSwipeable(ItemRecord template, Vector3 spawnPosition, bool usePhysics = true){
		
		GameObject go = null;
		int usedVariant = -1;

		if (template.startVariants != null && template.startVariants.Length > 0) {
			// If the chosen variant doesn't yield a GameObject, the base resource is used, but the
			// variant index stays recorded.
			usedVariant = _variantSelection.Next(0, template.startVariants.Length);
			go = UnityEngine.Object.Instantiate(template.startVariants[usedVariant]) as GameObject;
		}


		if (go == null) {
			go = UnityEngine.Object.Instantiate (template.startResource) as GameObject;
		}
		
		Swipeable swipable = go.AddComponent< Swipeable >();
		swipable.itemMeta = template;
		swipable.variant = usedVariant;
		// The maximum is inclusive; totalSwipes keeps this starting count.
		swipable.numSwipes = random.Next(template.minSwipes, template.maxSwipes + 1);
		swipable.totalSwipes = swipable.numSwipes;
		swipable.type = template.type;
		
		go.GetComponent<Collider>().isTrigger = true;
		swipable.SetSystem(_manager.Get<ProcessSwipesSystem>());
		
		if(usePhysics){
			SimPhysics phys = go.AddComponent< SimPhysics >();
			phys.mass = random.Next(0.8f, 1.0f) * template.massMultiplyer;
			phys.angularVelocity = random.NextVector3Range(template.angularVelocityMin, template.angularVelocityMax);
			phys.SetPhysicsSystem(_physics);
		}

		// Spine animations are handed to SpineUpdateSystem, which stops them updating themselves
		// and drives them by game time.
		if (_spine != null) {
			_spine.AddAnimation( go.GetComponentsInChildren< SkeletonAnimation >() );
		}
			

		go.transform.position = spawnPosition;
		spawnedItems.Add(template.id);
		
		return go;
	}
	

	
	
	public float GetVelocityForHeight(float height, float mass){
		return PhysicsHelper.CalculateVerticalVelocityForHeight(height, _physics.gravity, _manager.stepDeltaTime, mass);
	}
	
	public int NumItemsOfType(SwipeType type){
		return GetRecordsForType(type).Count;
	}
	
	public ItemRecord GetRandomRecord(){
		// Expects at least one record: Next(0, 0) returns 0, and indexing an empty list throws.
		return records[_itemSelection.Next(0, records.Count)];
	}
	
	public ItemRecord GetRandomRecord(SwipeType type){
		List<ItemRecord> l = GetRecordsForType(type);
		if(l.Count == 0){
			return null;
		}else if(l.Count == 1){
			return l[0];
		}
		return l[_itemSelection.Next(0, l.Count )];
	}

	public ItemRecord GetRandomRecord(params SwipeType[] types)
	{
		List<ItemRecord> all = new List<ItemRecord>();
		for(int i = 0 ; i < types.Length; i++){
			List<ItemRecord> l = GetRecordsForType(types[i]);
			all.AddRange(l);
		}
		return all[_itemSelection.Next(0, all.Count)];
	}

	public ItemRecord GetRandomRecordWithoutID(SwipeType[] types, params string[] restrictedItemIDs)
	{
		List<ItemRecord> all = new List<ItemRecord>();
		for (int i = 0; i < types.Length; i++) {
			List<ItemRecord> l = GetRecordsForTypeWithoutID (types [i], restrictedItemIDs );
			all.AddRange (l);
		}
		return all [_itemSelection.Next (0, all.Count)];
	}

	/// <summary>
	/// Returns the live internal list, creating an empty one for a new type, so changes to it
	/// change the index.
	/// </summary>
	public List<ItemRecord> GetRecordsForType(SwipeType type){
		if( !_sortedTypes.ContainsKey(type)){
			_sortedTypes.Add(type, new List<ItemRecord>());
		}
		return _sortedTypes[type];
	}

	/// <summary>
	/// Filters the flat record list rather than the index and returns a new list; each restricted
	/// id excludes every record with that id.
	/// </summary>
	public List<ItemRecord> GetRecordsForTypeWithoutID(SwipeType type, params string[] restrictedItems){
		
		if( !_sortedTypes.ContainsKey(type)){
			_sortedTypes.Add(type, new List<ItemRecord>());
		}
		List<ItemRecord> retVal = new List<ItemRecord>();
		foreach(ItemRecord item in records){
			bool add = item.type == type;

			for( int i = 0 ; i < restrictedItems.Length; i++){

				if (item.id == restrictedItems[i])
				{

					add = false;
				}
			}
			if(add){
				retVal.Add( item );
			}
			
		}
		return retVal;
		
	}
	
	public ItemRecord GetRecordForId (string name) {
		foreach ( ItemRecord ir in records) {
			if (ir.id == name) {
				return ir;
			}
		}
		return null;
	}

	/// <summary>
	/// Duplicates aren't rejected, so adding a record twice doubles its chance in random picks.
	/// </summary>
	public void AddRecord(ItemRecord record){
		if( !_sortedTypes.ContainsKey(record.type)){
			_sortedTypes.Add(record.type, new List<ItemRecord>());
		}
		_sortedTypes[record.type].Add(record);
		records.Add (record);
		itemListChanged = true;
	}

	public void RemoveRecord(ItemRecord record){
		bool removed = records.Remove(record);
		if(removed){
			// Removes one occurrence, matching the one removed from records.
			_sortedTypes[record.type].Remove(record);
			itemListChanged = true;
		}
	}

	public void ClearRecords(){
		records.Clear();
		// Lists handed out before are dropped rather than emptied, so callers holding them keep
		// the old records.
		_sortedTypes.Clear();
		itemListChanged = true;
	}
	
	public void Dispose () {
		// Inner lists are emptied first, so lists that callers still hold are emptied too.
		records.Clear();
		foreach(KeyValuePair<SwipeType, List<ItemRecord>> kv in _sortedTypes){
			kv.Value.Clear();
		}
		_sortedTypes.Clear();
	}
	
	public void ResetRandom(int seed = -1, int waveSeed = -1){
		if( seed > -1){
			_seed = seed;
		}
		if( waveSeed > -1 ){
			_waveSeed = waveSeed;
		}
		random = new System.Random(_seed);
		_itemSelection = new System.Random(_seed);
		_waveSelection = new System.Random(_waveSeed);
		_variantSelection = new System.Random(_seed);
		// Initialize calls ResetRandom before _waves is built, hence the check; after that, the
		// list must be given the new wave generator or it keeps drawing from the old one.
		if (_waves != null) {
			_waves.random = _waveSelection;
		}
	}
}
