/*
 * Runs the end of a boss fight. After an initial scripted delay it stops regular wave spawning,
 * waits until no physics items or incoming hazards remain, then plays spawn sounds and launches
 * the end item. Each time that end item is destroyed, one wave is let through for a short delay
 * before the next end item spawns, carrying over the swipes the destroyed item had left. A
 * ScriptRunner holds the pending delays and is advanced in Step by the game clock's dt, so
 * Initialize must run before Step.
 */
using UnityEngine;
using System;
using Bombe;
using LANNEVAN.Util;
using LANNEVAN.Sound;

public class SpawnBossEndItemSystem : Disposable, IStepSystem, ISystem {
	
	
	protected ItemRecord _endItem;
	public int spawnCount { get; protected set; }
	protected GameClockSystem _gameClock;
	protected BossControllerSystem _boss;
	protected SimulatePhysicsSystem _physics;
	protected DestroyOutOfBoundsSystem _destructSystem;
	protected SystemManager _manager;

	/// <summary>
	/// Set when spawn time is reached and cleared once the spawn sequence is queued, so each spawn
	/// builds its sequence only once.
	/// </summary>
	public bool _spawnItem;
	protected ScriptRunner _script;
	protected Swipeable _spawnedItem;
	protected bool _allowAWave;

	/// <summary>
	/// Swipes left on the last destroyed end item; -1 means none, so the first spawn keeps the
	/// count generated from the record.
	/// </summary>
	protected int _numSwipes = -1;
	/// <summary>
	/// Counted down once and never reset: the first spawn waits one unit of clock time after the
	/// field clears, and later spawns start at once.
	/// </summary>
	protected float _firstSpawnDelay = 1f;

	
	public SpawnBossEndItemSystem(ItemRecord endItem){
		spawnCount = 0;
		_endItem = endItem;
		_script = new ScriptRunner();
	}
	
	public void Initialize (SystemManager manager) {
		_manager = manager;_gameClock = manager.Get<GameClockSystem>();
		_physics = manager.Get < SimulatePhysicsSystem > ();
		_boss = manager.Get<BossControllerSystem>();
		_destructSystem = manager.Get<DestroyOutOfBoundsSystem>();
		_script.Run(new Sequence(new Delay(60), new CallFunction(OnSpawnTimeReached)));
		
	}
	
	public void Step () {
	
	
		// Destroyed items are ignored until the first end item has spawned.
		if(spawnCount > 0 && _destructSystem.destroyedSwipeables.Count > 0){
		
			for(int i = 0 ; i < _destructSystem.destroyedSwipeables.Count; i++){
				Swipeable so = _destructSystem.destroyedSwipeables[i];
				// Only the first matching destroyed item in a step is handled. Outside the
				// one-wave window, a wave is let through; if an end item is destroyed while the
				// window is open, the next one spawns at once.
				if(so.itemMeta.id == _endItem.id) {
					_numSwipes = so.numSwipes;
					if(!_allowAWave){
						SpawnOneWave();
					}else{
						SpawnEndItem(_numSwipes);
					}
					break;
				}
			}
		}
		
		ProcessIncomingHazardSystem proc = _manager.Get<ProcessIncomingHazardSystem>();
		if(_spawnItem && _physics.items.Count==0 && proc.items.Count==0){
			
			
			// True only on the first countdown step, because the delay drops below 1 afterwards;
			// the boss is made unswipeable and its attack probability is set to -1.
			if(spawnCount == 0 && _firstSpawnDelay == 1f){
				_boss.view.character.GetComponent<Swipeable>().enabled = false;
				_boss.attackProbability = -1;
			}
			
			_firstSpawnDelay -= _gameClock.dt;
			if(_firstSpawnDelay <= 0f){
			
				Sequence seq = new Sequence();
				SndMan snd = _manager.Get<SoundSystem>().manager;
				int soundNum = 1;
				Sound currentSound = null;
				// Counts the consecutively numbered spawnItem sounds starting at 1: the first
				// spawn queues every one of them in order, and later spawns queue only the
				// highest-numbered one.
				while(snd.HasSound("spawnItem"+soundNum)){
					currentSound = snd.GetSound("spawnItem"+soundNum);
					if(spawnCount < 1){
						seq.Add(new PlaySndMan(currentSound));
					}
					soundNum++;
				}
				if(spawnCount >= 1){
					seq.Add(new PlaySndMan(currentSound));
				}
			
			
				seq.Add(new Delay(.5f));
			
			
				seq.Add(new CallFunction(()=>{
					SpawnEndItem(_numSwipes);
				}));
				_script.Run(seq);
				_spawnItem = false;
			}
		}
		
		
		if(_script.running){
			_script.Update(_gameClock.dt);
		}
	}
	
	protected void SpawnEndItem(int prevSwipes = -1){
		spawnCount++;
		SpawnWaveSystem spawnWave = _manager.Get<SpawnWaveSystem>();
		spawnWave.RemoveWave<ScatterWave>();
		spawnWave.RemoveWave<HorizontalWave>();
		spawnWave.AddWave<EndBossWave>(1);
		Vector3 minSpawn = spawnWave.minSpawnPos;
		Vector3 maxSpawn = spawnWave.maxSpawnPos;
		Vector3 spawnPos = spawnWave.random.NextVector3Range(minSpawn, maxSpawn);
		
		Vector3 posOffset = Camera.main.transform.position - spawnPos;
		
		GameObject go = spawnWave.GenerateSwipeable(_endItem, spawnPos, true);
		
		SimPhysics physicsItem = go.GetComponent<SimPhysics>();
		// From the third spawn on, the item gets a lighter mass of 0.2.
		if(spawnCount > 2) physicsItem.mass = .2f;
		Vector3 velocity = new Vector3();
		// With a spawn range of -7 to 7, xPos falls in [-3.5, 3.5); adding the spawn-to-camera
		// offset pulls the throw toward the camera, so a spawn at x 6 with the camera at 0 gives
		// vx in [-9.5, -2.5).
		float xPos = spawnWave.minSpawnPos.x / 2.0f + spawnWave.random.NextFloat() * spawnWave.maxSpawnPos.x;
		velocity.x = xPos + posOffset.x;
		velocity.y = spawnWave.GetVelocityForHeight(spawnWave.random.Next(spawnWave.minHeight, spawnWave.maxHeight), physicsItem.mass);
		physicsItem.velocity = velocity;
		
		Swipeable swipeable = go.GetComponent<Swipeable>();
		// A respawned item keeps the swipes its predecessor had left, and its visual state is
		// refreshed to match.
		if(prevSwipes > -1){
			swipeable.numSwipes = prevSwipes;
			_manager.Get<ProcessJuggleSystem>().ResolveVisualState(swipeable);
		}
		
		GameObject bomb = swipeable.itemMeta.destructResource;
		AreaOfEffect aoe = bomb.GetComponent<AreaOfEffect>();
		
		// Respawned items lose their particle systems.
		if(prevSwipes > -1){
			ParticleSystem[] particles = go.GetComponentsInChildren<ParticleSystem>();
			for(int i = 0; i < particles.Length; i++){
				UnityEngine.Object.Destroy(particles[i]);
			}
		}
		
		_spawnItem = false;
	
	}

	
	protected void OnSpawnTimeReached(){
		UnityEngine.Debug.Log("Spawn time reached.");
		_spawnItem = true;
		_allowAWave = false;
		_manager.Get<SpawnWaveSystem>().enabled = false;
	}
	
	protected void SpawnOneWave(){
		_manager.Get<SpawnWaveSystem>().enabled = true;
		_spawnItem = false;
		_allowAWave = true;
		_script.Run(new Sequence(new Delay(5), new CallFunction(OnSpawnTimeReached)));
	}
	
	public void Dispose () {
		_manager = null;
		_physics = null;
	}
	
}
