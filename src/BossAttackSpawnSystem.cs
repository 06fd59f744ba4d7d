/*
 * Spawns one incoming hazard each time the boss enters its Attacking state. The state-change
 * callback raises a flag, and the next Step consumes it. Step builds a swipeable from the boss
 * view's attack prefab through SpawnWaveSystem, adds an IncomingItem with a random spin and a
 * random screen target, and registers it with ProcessIncomingHazardSystem. Two fixed-seed
 * generators make the spins and targets repeat across runs.
 */
using System;
using System.CodeDom.Compiler;
using Bombe;
using UnityEngine;
using UnityEngine.UI; 
using LANNEVAN.Util;

using System.Security.Cryptography;



public class BossAttackSpawnSystem : Disposable, IStepSystem, ISystem
{
	protected BossControllerSystem		_boss;
	protected SpawnWaveSystem 			_waveSpawner;
	protected ProcessIncomingHazardSystem _hazardMan;
	protected bool 						_shouldSpawnItem;
	protected System.Random 			_velocities;
	protected System.Random				_targetLocations;

	/// <summary>
	/// Targets are drawn inside this box: x and y from -3 to 3, at a fixed z of -7.
	/// </summary>
	protected Vector3 					_attackTargetMin = new Vector3(-3,-3,-7);
	protected Vector3 					_attackTargetMax = new Vector3(3,3,-7);

	protected Disposable				_stateChangeConnection;

	public void Initialize(SystemManager manager)
	{
		_boss = manager.Get<BossControllerSystem>();
		_hazardMan = manager.Get<ProcessIncomingHazardSystem>();
		_waveSpawner = manager.Get<SpawnWaveSystem>();

		// The connection is kept so that Dispose can detach the handler.
		_stateChangeConnection = _boss.view.state.changed.Connect(OnBossStateChanged);
		_velocities = new System.Random(5445634);
		_targetLocations = new System.Random(660434);
	}

	/// <summary>
	/// Idle cancels a spawn that is still pending; any other state leaves the flag unchanged.
	/// </summary>
	protected void OnBossStateChanged(BossView.State to, BossView.State from) 
	{
		if(to.Equals(BossView.State.Attacking)) 
		{
			_shouldSpawnItem = true;
		}
		else if(to.Equals(BossView.State.Idle)) 
		{
			_shouldSpawnItem = false;
		}
	}

	public void Step()
	{
		if(_shouldSpawnItem) 
		{
			// The flag is cleared first, so one Attacking transition yields exactly one hazard.
			_shouldSpawnItem = false;
			Vector3 spawnPoint = _boss.view.GetSpawnPoint();
			GameObject spawnedObj = _waveSpawner.GenerateSwipeable(_boss.view.attackSpawnable, spawnPoint, false);
			IncomingItem hazard = spawnedObj.AddComponent<IncomingItem>();
			Swipeable swipeable = spawnedObj.GetComponent<Swipeable>();
			
			Vector3 angularVelocity = _velocities.NextVector3Range(swipeable.itemMeta.angularVelocityMin, swipeable.itemMeta.angularVelocityMax);

			// The spin drawn from the item's metadata range is multiplied by 200 on every axis.
			angularVelocity.Scale(new Vector3(200,200,200));
			hazard.angularVelocity = angularVelocity;
			hazard.shouldStickToScreen = _boss.view.attackShouldStickToScreen;
			hazard.timeToTarget = _boss.view.timeForAttackToReachScreen;
			hazard.startPosition = spawnPoint;
			hazard.targetPosition = _targetLocations.NextVector3Range(_attackTargetMin, _attackTargetMax);
			hazard.autoRotate = _boss.view.spawnableShouldRotate;
			if(hazard.autoRotate)
			{
				// The hazard tilts +20 degrees about x when its target lies above the spawn point,
				// and -20 degrees otherwise.
				if((spawnPoint - hazard.targetPosition).y < 0) 
				{
					hazard.transform.rotation = Quaternion.Euler(new Vector3(20, 0, 0));
				}
				else
				{
					hazard.transform.rotation = Quaternion.Euler(new Vector3(-20, 0, 0));
				}
			}

			_hazardMan.AddItem(hazard);

		}
	}

	public void Dispose() 
	{
		if(_stateChangeConnection != null) 
		{
			_stateChangeConnection.Dispose();
		}
		_boss = null;
	}


}
