/*
 * Spawns one row of items, excluding crates, across the padded spawn width in a single Update and
 * then completes. Each item is aimed horizontally toward the camera's x, and each later item in
 * the row gets a higher target height.
 */
using UnityEngine;
using LANNEVAN.Util;
using Bombe;
public class PowerupWave : Wave
{
    /// <summary>
    /// Each item in the row aims 1.2 units higher than the one before it.
    /// </summary>
    protected float _elapsed, _offsetHeight = 1.2f, _delayBetweenLine;
    
    protected int _spawnedItems;

	public ItemRecord forcedItem;


	public int itemsToSpawn = 3;
	
	public PowerupWave(SpawnWaveSystem waveSystem) : base (waveSystem)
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
		Vector3 minPos = new Vector3(_waveSystem.minSpawnPos.x + padding * 0.5f, _waveSystem.minSpawnPos.y, _waveSystem.minSpawnPos.z);
		Vector3 maxPos = new Vector3(_waveSystem.maxSpawnPos.x - padding * 0.5f, _waveSystem.maxSpawnPos.y, _waveSystem.maxSpawnPos.z);
		float totalDistance = maxPos.x - minPos.x;
		// With the default of 3 items and a spawn range of x -10..10, the width is 15 and the
		// spacing is 7.5, which gives x = -7.5, 0 and 7.5, each with up to 0.1 of jitter.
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
			// The array holds one element with the enum's default value, and it is passed along
			// with the "crate" id to exclude.
			ItemRecord record = _waveSystem.GetRandomRecordWithoutID(new SwipeType[1],"crate");
			if(record == null)
			{
				// If no record is available, the wave ends early and the rest of the row is
				// skipped.
				isComplete = true;
				return;
			}
			GameObject item = _waveSystem.GenerateSwipeable(record, centerPos,true);
			
			var physics = item.GetComponent<SimPhysics>();
			float centerHeight = _waveSystem.minHeight + (_waveSystem.maxHeight - _waveSystem.minHeight) * 0.5f;
			centerHeight += i*_offsetHeight;
			// The horizontal speed equals the x distance to the camera, so items farther out are
			// thrown harder.
			float toCam = (Camera.main.transform.position.x - centerPos.x);
			physics.velocity = new Vector3(toCam, _waveSystem.GetVelocityForHeight(centerHeight, physics.mass) ,0);
		}
		isComplete = true;
	}
}
