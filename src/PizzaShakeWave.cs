/*
 * Spawns clusters of two or more items at random intervals, where each cluster has one pizzaShake
 * item and the rest are footbots. Each Start adds one cluster and shortens the interval range.
 * Every item is scattered across the spawn area and launched toward the camera's x.
 */
using UnityEngine;
using LANNEVAN.Util;

public class PizzaShakeWave : Wave
{
	protected float _elapsed;


	public int itemsToSpawn;

	public float chanceOfBomb;

	protected int _spawnedItems;

	protected float _nextSpawn;
	
	
	
	protected float _spawnTimeMin = 0.6f;
	protected float _spawnTimeMax = 2f;
	
	public PizzaShakeWave(SpawnWaveSystem waveSystem) : base (waveSystem)
	{
		
	}
	
	public override void Start()
	{
		isComplete = false;
		
		// One more cluster is spawned on each start.
		itemsToSpawn++;
		
		_elapsed = 0;
		
		_nextSpawn = 0;
		
		
		_spawnedItems = 0;

		// Both interval bounds shrink by 4% per start until they reach 0.3 and 1.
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
			
			// The wave is flagged complete on the last cluster, and that cluster is still spawned.
			if (++_spawnedItems == itemsToSpawn)
			{
				isComplete = true;
			}

            // Records are looked up by id once per cluster and shared by all of its items.
            ItemRecord footbotRecord = _waveSystem.GetRecordForId("footbot");
            ItemRecord pizzaRecord = _waveSystem.GetRecordForId("pizzaShake");
            // The loop bound is redrawn from the random source on every pass of the test, so the
            // cluster size depends on several draws rather than one.
            for (int i = 0; i < _waveSystem.random.Next(2,4); i++)
            {
                Vector3 minPos = _waveSystem.minSpawnPos;
                Vector3 maxPos = _waveSystem.maxSpawnPos;
                Vector3 position = _waveSystem.random.NextVector3Range(minPos, maxPos);

                Vector3 toCameraDir = Camera.main.transform.position - position;

                

                // Only the first item of a cluster is the pizzaShake record.
                var record = (i == 0) ? pizzaRecord : footbotRecord;
                GameObject item = _waveSystem.GenerateSwipeable(record, position, true);

                var physics = item.GetComponent<SimPhysics>();
                Vector3 velocity = new Vector3();
                float minHalf = _waveSystem.minSpawnPos.x / 2;
                // randomX spans from half the minimum spawn x up to that value plus the maximum
                // spawn x, and the camera offset then pulls items back toward the camera.
                float randomX = minHalf + _waveSystem.random.NextFloat() * _waveSystem.maxSpawnPos.x;
                velocity.x = randomX + toCameraDir.x;
                velocity.y = _waveSystem.GetVelocityForHeight(_waveSystem.random.Next(_waveSystem.minHeight, _waveSystem.maxHeight), physics.mass);
                physics.velocity = velocity;

            }
			
			_nextSpawn += _waveSystem.random.Next(_spawnTimeMin,_spawnTimeMax);
		}
		_elapsed += dt;
	}
}
