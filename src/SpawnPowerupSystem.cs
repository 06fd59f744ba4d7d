/*
 * Now and then adds a powerup when a new wave starts. On that step, with a 30% chance and while
 * the allowance lasts, it picks a powerup record from SpawnWaveSystem, spawns it along a fixed
 * line at y 6 and tags its area-of-effect triggers as powerups.
 */
using System;
using System.Collections.Generic;
using Bombe;
using UnityEngine;
using LANNEVAN.Util;

public class SpawnPowerupSystem : Disposable, IStepSystem, ISystem {
	public bool enabled = true;
	protected SpawnWaveSystem _waveGenerator;
	protected System.Random _random;
	protected int _availablePowerupsToSpawn = 3;
	protected float _chanceToSpawnPowerup = 0.3f;
	protected int _lastPowerup = -1;
	protected Vector3 _minSpawn = new Vector3(-4.5f, 6.0f, 0.0f);
	protected Vector3 _maxSpawn = new Vector3(4.5f, 6.0f, 0.0f);
	
	public SpawnPowerupSystem(){}
	
	public void Initialize (SystemManager manager){
		// Dojo mode raises the allowance from 3 to 20.
		if(GlobalSystems.Get<DojoSystem>().isDojo._)
			_availablePowerupsToSpawn = 20;
		
		_waveGenerator = manager.Get<SpawnWaveSystem>();
		// A fixed seed makes the spawn decisions repeat from run to run until ResetRandom is
		// called.
		_random = new System.Random(235345234);
	}
	
	public void Step () {
		if(enabled
		   && _waveGenerator.newWaveStarted 
		   && _availablePowerupsToSpawn > 0 
		   && _random.NextFloat() <= _chanceToSpawnPowerup){
			
				
			List<ItemRecord> pows = _waveGenerator.GetRecordsForType(SwipeType.Powerup);
			if(pows != null &&pows.Count > 0){
				ItemRecord pow = null;
				int next = -1;
				// Redraws while the index matches the last one, so the same powerup never comes
				// twice in a row unless only one exists.
				do{
					next = _random.Next(pows.Count);
					pow = pows[next];
				
				}while(pows.Count > 1 && _lastPowerup == next);
				_lastPowerup = next;
				Vector3 spawnPos = _random.NextVector3Range(_minSpawn,  _maxSpawn);
				GameObject go = _waveGenerator.GenerateSwipeable(pow, spawnPos);
				AreaOfEffect[] aoes = go.GetComponentsInChildren<AreaOfEffect>();
				for(int i = 0; i < aoes.Length; i++){
					aoes[i].triggerName = "Powerup";
				}
				_availablePowerupsToSpawn--;
				
				
			}else{
				Debug.Log("No powerups found! Boo!");
			}
			
			
		}
		
	}
	
	public void ResetRandom(int seed){
		_random = new System.Random(seed);
	}

	public void Dispose () {
		_waveGenerator = null;
	}
	
}
