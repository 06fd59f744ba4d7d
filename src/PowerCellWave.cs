/*
 * Scatters power cells one at a time at random intervals across the spawn area, launching each
 * toward the camera's x to a random height. Each Start adds one cell and shortens the interval
 * range.
 */
using UnityEngine;
using LANNEVAN.Util;

public class PowerCellWave : Wave
{
	protected float _elapsed;


	public int itemsToSpawn;

	public float chanceOfBomb = 0.1f;

	protected int _spawnedItems;

	protected float _nextSpawn;
	
	
	
	protected float _spawnTimeMin = 0.6f;
	protected float _spawnTimeMax = 2f;
	
	public PowerCellWave(SpawnWaveSystem waveSystem) : base (waveSystem)
	{
		
	}
	
	public override void Start()
	{
		isComplete = false;
		
		// Each start raises the count by one.
		itemsToSpawn++;
		
		_elapsed = 0;
		
		_nextSpawn = 0;
		
		
		_spawnedItems = 0;

		// Both interval bounds shrink by 4% per start until they reach 0.3 and 1. For example, 2
		// becomes 1.92.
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
			
			// The wave is flagged complete on the last spawn, and that cell is still spawned.
			if (++_spawnedItems == itemsToSpawn)
			{
				isComplete = true;
			}
			
			Vector3 minPos = _waveSystem.minSpawnPos;
			Vector3 maxPos = _waveSystem.maxSpawnPos;
			Vector3 position = _waveSystem.random.NextVector3Range(minPos, maxPos);
			
			Vector3 toCameraDir = Camera.main.transform.position - position;
		
			// This always uses the first power-cell record.
			var itemRecord = _waveSystem.GetRecordsForType(SwipeType.PowerCell)[0];
		

			GameObject item = _waveSystem.GenerateSwipeable(itemRecord, position,true);
			
			
			var physics = item.GetComponent<SimPhysics>();
			Vector3 velocity = new Vector3();
			float minHalf = _waveSystem.minSpawnPos.x / 2;
			// With a spawn range of x -6..6, randomX lies between -3 and 3 before the camera
			// offset is added.
			float randomX = minHalf + _waveSystem.random.NextFloat() * _waveSystem.maxSpawnPos.x;
			velocity.x = randomX + toCameraDir.x;
			velocity.y = _waveSystem.GetVelocityForHeight(_waveSystem.random.Next(_waveSystem.minHeight, _waveSystem.maxHeight), physics.mass);
			physics.velocity = velocity;
			_nextSpawn += _waveSystem.random.Next(_spawnTimeMin,_spawnTimeMax);
		}
        
        
		_elapsed += dt;
	}
}
