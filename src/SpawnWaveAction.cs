/*
 * Runs one HorizontalWave update at time zero with itemsToSpawn set from numItems, on a temporary
 * SpawnWaveSystem disposed right after.
 */
using UnityEngine;

public class SpawnWaveAction : PlaybackAction {

    public ItemRecord item;
    public int numItems = 3;

    public override void Execute(SystemManager manager) {
        var spawn = new SpawnWaveSystem();
        spawn.Initialize(manager);
        spawn.AddRecord(item);
        new HorizontalWave(spawn) { itemsToSpawn = numItems }.Update(0.0f);
        spawn.Dispose();
    }
}
