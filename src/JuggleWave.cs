/*
 * Spawns Juggle items one at a time at random intervals, and occasionally inserts a smoke bomb.
 * Each Start raises the item count slightly and shortens the interval range, so repeated waves
 * grow denser. Update advances its own clock and spawns whenever that clock passes the next
 * scheduled time.
 */
using UnityEngine;
using LANNEVAN.Util;

public class JuggleWave : Wave
{
	protected float _elapsed, _nextBombChance;


	public float chanceOfBomb;


	protected int _spawnedItems;

	protected float _nextSpawn;


	public float itemsToSpawn = 1;
	
	protected float _spawnTimeMin = 1.5f;
	protected float _spawnTimeMax = 4f;
	
	public JuggleWave(SpawnWaveSystem waveSystem) : base (waveSystem)
	{
	}
	
	public override void Start()
	{
		isComplete = false;

		// The count is fractional and is floored when checked, so it grows by one whole item only
		// after several starts.
		itemsToSpawn += 0.2f;
		
		_elapsed = 0;
		// This uses the interval maximum before this Start shrinks it, so no bomb check happens
		// until then.
		_nextBombChance = _spawnTimeMax + 1;
		_nextSpawn = 0;
		
		_spawnedItems = 0;

		// Both bounds shrink by 3% per start until they reach their floors. For example, a minimum
		// of 1.5 becomes 1.455.
		if (_spawnTimeMin > 0.75f)
		{
			_spawnTimeMin *= 0.97f;
		}
		if (_spawnTimeMax > 2)
		{
			_spawnTimeMax *= 0.97f;
		}
	}
	
	public override void Update (float dt)
	{

		if(chanceOfBomb > 0 && _elapsed >= _nextBombChance)
		{
			// A bomb is spawned only if the wave system has smoke-bomb items and a random roll is
			// at most chanceOfBomb.
			bool shouldSpawnBomb = _waveSystem.NumItemsOfType(SwipeType.SmokeBomb) > 0 && _waveSystem.random.NextFloat() <= chanceOfBomb;
			if(shouldSpawnBomb)
			{
				SpawnItem(_waveSystem.GetRandomRecord(SwipeType.SmokeBomb));
				_nextBombChance = _nextSpawn + 1;
			}

		}

		if(_elapsed >= _nextSpawn)
		{
			// The wave is flagged complete on the last spawn, but that item is still spawned in
			// the same update.
			if (++_spawnedItems == Mathf.FloorToInt(itemsToSpawn))
			{
				isComplete = true;
			}

			SpawnItem(_waveSystem.GetRandomRecord(SwipeType.Juggle));
			_nextSpawn += _waveSystem.random.Next(_spawnTimeMin,_spawnTimeMax);
			// Every regular spawn raises the bomb chance a little and reschedules the next bomb
			// check for 1 to 2 seconds later.
			chanceOfBomb += 0.005f;
			if(chanceOfBomb > 0)
				_nextBombChance = _elapsed + _waveSystem.random.Next(1f,2f);
		}
        
		_elapsed += dt;
	}
	protected virtual void SpawnItem(ItemRecord record)
	{
		var minPos = _waveSystem.minSpawnPos;
		var maxPos = _waveSystem.maxSpawnPos;
		var position = _waveSystem.random.NextVector3Range(minPos,maxPos);
		
		Vector3 toCameraDir = Camera.main.transform.position - position;


		GameObject item = _waveSystem.GenerateSwipeable(record, position,true);
		
		
		var physics = item.GetComponent<SimPhysics>();
		Vector3 velocity = new Vector3();
		float minHalf = _waveSystem.minSpawnPos.x / 2;
		// With a spawn range of x -6..6, randomX falls between -3 and 3. The camera offset is
		// added so items drift back toward the camera's x.
		float randomX = minHalf + _waveSystem.random.NextFloat() * _waveSystem.maxSpawnPos.x;
		velocity.x = randomX + toCameraDir.x;
        // The upward speed comes from the wave system, based on a random height between minHeight
        // and maxHeight and the body's mass.
        velocity.y = _waveSystem.GetVelocityForHeight(_waveSystem.random.Next(_waveSystem.minHeight, _waveSystem.maxHeight), physics.mass);
		physics.velocity = velocity;
	}
}
