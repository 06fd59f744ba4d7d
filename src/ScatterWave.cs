/*
 * Scatters mixed items one at a time at random intervals, and sometimes swaps one for a smoke
 * bomb. Each Start adds one item and shortens the interval range. Each item is placed at random in
 * the spawn area and launched toward the camera's x to a random height.
 */
using UnityEngine;
using LANNEVAN.Util;
using Bombe;
public class ScatterWave : Wave
{
	protected float _elapsed;


	public int itemsToSpawn;

	public float chanceOfBomb = 0.1f;

	protected int _spawnedItems;

	protected float _nextSpawn;
	
	
	
	protected float _spawnTimeMin = 0.6f;
	protected float _spawnTimeMax = 2f;
	
	public ScatterWave(SpawnWaveSystem waveSystem) : base (waveSystem)
	{
		
	}
	
	public override void Start()
	{
		isComplete = false;
		
		// The count grows by one on each start, so later waves last longer.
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

			
			// The wave is flagged complete on the last spawn, and that item is still spawned.
			if (++_spawnedItems == itemsToSpawn)
			{
				isComplete = true;
			}
			
			Vector3 minPos = _waveSystem.minSpawnPos;
			Vector3 maxPos = _waveSystem.maxSpawnPos;
			Vector3 position = _waveSystem.random.NextVector3Range(minPos, maxPos);
			
			Vector3 toCameraDir = Camera.main.transform.position - position;
		
			// A bomb needs smoke-bomb items to exist, needs at least one earlier spawn in this
			// wave, and needs a roll at or below chanceOfBomb.
			bool shouldSpawnBomb = _waveSystem.NumItemsOfType(SwipeType.SmokeBomb) > 0 && _spawnedItems > 1 && _waveSystem.random.NextFloat() <= chanceOfBomb;
			
			SwipeType[] avoid = {SwipeType.Standard,SwipeType.Juggle};
			// For a regular item, the Standard and Juggle types and the two water-balloon ids are
			// passed as exclusions.
			ItemRecord itemRecord = (!shouldSpawnBomb) ? _waveSystem.GetRandomRecordWithoutID(avoid,"waterBalloon","waterBalloonOrange") : _waveSystem.GetRandomRecord(SwipeType.SmokeBomb);
		

			GameObject item = _waveSystem.GenerateSwipeable(itemRecord, position,true);
			
			
			var physics = item.GetComponent<SimPhysics>();
			Vector3 velocity = new Vector3();
			float minHalf = _waveSystem.minSpawnPos.x / 2;
			// With a spawn range of x -6..6, randomX falls between -3 and 3, and the camera offset
			// then pulls the item back toward the camera.
			float randomX = minHalf + _waveSystem.random.NextFloat() * _waveSystem.maxSpawnPos.x;
			velocity.x = randomX + toCameraDir.x;
			velocity.y = _waveSystem.GetVelocityForHeight(_waveSystem.random.Next(_waveSystem.minHeight, _waveSystem.maxHeight), physics.mass);
			physics.velocity = velocity;
			_nextSpawn += _waveSystem.random.Next(_spawnTimeMin,_spawnTimeMax);
		}
        
        
		_elapsed += dt;
	}
}
