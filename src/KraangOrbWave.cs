/*
 * Launches orbs straight up, one at a time at random intervals, from a fixed line below the play
 * area. Each Start adds one orb and shortens the interval range, and the wave completes when the
 * counter reaches the count.
 */
using UnityEngine;
using LANNEVAN.Util;

public class KraangOrbWave : Wave
{
	protected float _elapsed;


	public int itemsToSpawn;

	public float chanceOfBomb = 0.1f;

	protected int _spawnedItems;

	protected float _nextSpawn;
	
	
	
	protected float _spawnTimeMin = 0.6f;
	protected float _spawnTimeMax = 2f;
	
	public KraangOrbWave(SpawnWaveSystem waveSystem) : base (waveSystem)
	{
		
	}
	
	public override void Start()
	{
		isComplete = false;
		
		// The count grows by one on each start, so successive waves get longer.
		itemsToSpawn++;
		
		_elapsed = 0;
		
		_nextSpawn = 0;
		
		
		_spawnedItems = 0;

		// Both interval bounds shrink by 4% per start until they reach 0.3 and 1. For example, 0.6
		// becomes 0.576.
		if (_spawnTimeMin > 0.3f)
		{
			_spawnTimeMin *= 0.96f;
		}
		if (_spawnTimeMax > 1)
		{
			_spawnTimeMax *= 0.96f;
		}
	}
	
	public override void Update (float dt)
	{
		
		if(_elapsed >= _nextSpawn)
		{

			
			// The wave is flagged complete on the last spawn, and this orb is still spawned.
			if (++_spawnedItems == itemsToSpawn)
			{
				isComplete = true;
			}
			
			// Orbs start on a fixed line at y -6.5, anywhere from x -6 to 6, regardless of the
			// wave system's spawn area.
			Vector3 minPos = new Vector3(-6f,-6.5f,0);
			Vector3 maxPos = new Vector3(6f,-6.5f,0);
			Vector3 position = _waveSystem.random.NextVector3Range(minPos, maxPos);
		
			// This always uses the first record of the orb type.
			var itemRecord = _waveSystem.GetRecordsForType(SwipeType.KraangOrb)[0];
		

			GameObject item = _waveSystem.GenerateSwipeable(itemRecord, position,true);
			
			
			var physics = item.GetComponent<SimPhysics>();
			Vector3 velocity = new Vector3();
			velocity.x = 0;
			velocity.y = 5;
			physics.velocity = velocity;
			_nextSpawn += _waveSystem.random.Next(_spawnTimeMin,_spawnTimeMax);
		}
        
        
		_elapsed += dt;
	}
}
