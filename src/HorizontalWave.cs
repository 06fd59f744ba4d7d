/*
 * Spawns a single row of Standard items across the spawn width in one Update and then marks the
 * wave complete. Items are spaced evenly between the padded spawn edges, each with a small random
 * jitter, and are launched straight up.
 */
using UnityEngine;
using LANNEVAN.Util;
using Bombe;
public class HorizontalWave : Wave
{
    protected float _elapsed, _offsetHeight, _delayBetweenLine;
    
    protected int _spawnedItems;

	public ItemRecord forcedItem;


	public int itemsToSpawn = 4;
	
	public HorizontalWave(SpawnWaveSystem waveSystem) : base (waveSystem)
	{

		
	}
	
	public override void Start()
	{
		isComplete = false;

		_spawnedItems = 0;
	    
	}
	
	public override void Update (float dt)
	{
        float padding = 5.0f;
		// The padding trims 2.5 units from each side. For example, a spawn range of x -10..10
		// becomes -7.5..7.5.
		Vector3 minPos = new Vector3(_waveSystem.minSpawnPos.x + padding * 0.5f, _waveSystem.minSpawnPos.y, _waveSystem.minSpawnPos.z);
		Vector3 maxPos = new Vector3(_waveSystem.maxSpawnPos.x - padding * 0.5f, _waveSystem.maxSpawnPos.y, _waveSystem.maxSpawnPos.z);
		float totalDistance = maxPos.x - minPos.x;
		// For 4 items over a width of 15, the spacing is 5, which gives x = -7.5, -2.5, 2.5 and
		// 7.5 before jitter.
		float segment = totalDistance / (itemsToSpawn - 1);
		for (int i  = 0; i < itemsToSpawn;i++)
		{
			float randomOffset = itemsToSpawn > 1 ? _waveSystem.random.Next(-0.1f,0.1f) : 0;
			Vector3 centerPos = new Vector3(randomOffset + minPos.x + segment * i,minPos.y,minPos.z);
			if(itemsToSpawn == 1)
			{
				// A single item is placed at the midpoint, which replaces the spaced position.
				centerPos = new Vector3(minPos.x + totalDistance * 0.5f,minPos.y,minPos.z);
			}
			ItemRecord record = _waveSystem.GetRandomRecord(SwipeType.Standard);
			if(record == null)
			{
				// If no record is available, the wave ends early and the remaining items are not
				// spawned.
				isComplete = true;
				return;
			}
			GameObject item = _waveSystem.GenerateSwipeable(record, centerPos,true);
			
			var physics = item.GetComponent<SimPhysics>();
			float centerHeight = _waveSystem.minHeight + (_waveSystem.maxHeight - _waveSystem.minHeight) * 0.5f;
			// Each later item in the row gets a target height lower by _offsetHeight.
			centerHeight -= i*_offsetHeight;
			physics.velocity = new Vector3(0, _waveSystem.GetVelocityForHeight(centerHeight, physics.mass) ,0);
		}
		isComplete = true;
    
	}
}
