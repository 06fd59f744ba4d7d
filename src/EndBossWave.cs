/*
 * A scatter wave whose Start resets the counters and timers, but sets its item count by clamping
 * instead of shrinking the spawn interval.
 */
using UnityEngine;
using LANNEVAN.Util;
using Bombe;
public class EndBossWave:ScatterWave
{
    public EndBossWave(SpawnWaveSystem waveSystem) : base(waveSystem)
    {
     
    }

    public override void Start()
    {
        isComplete = false;
        // For example, a count of 0 becomes 3, 5 becomes 6, and 10 stays 10.
        itemsToSpawn = Mathf.Clamp(itemsToSpawn + 1, 3,10);
        _elapsed = 0;
        _nextSpawn = 0;
        _spawnedItems = 0;
    }
}
