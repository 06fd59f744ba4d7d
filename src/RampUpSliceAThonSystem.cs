/*
 * Changes which item records the wave spawner uses as waves complete. Each step that sees
 * waveEnded counts one wave. At 3, 9, 12, 17 and 25 completed waves it clears and/or appends
 * records from the four constructor arrays. Groups build up between clears: after 12 the spawner
 * holds core and juggle, and after 25 it holds core, burst, aoe and juggle.
 */
using Bombe;
using UnityEngine;

public class RampUpSliceAThonSystem : Disposable, IStepSystem, ISystem
{
	private ItemRecord[] _core;
	private ItemRecord[] _aoe;
	private ItemRecord[] _juggle;
	private ItemRecord[] _burst;
	protected SpawnWaveSystem _waveSystem;
	
	protected int _wavesCompleted;
	
	public RampUpSliceAThonSystem(ItemRecord[] core, ItemRecord[] aoe, ItemRecord[] juggle, ItemRecord[] burst) {
		_core = core;
		_aoe = aoe;
		_juggle = juggle;
		_burst = burst;
	}
	
	public void Initialize (SystemManager manager)
	{
		_waveSystem = manager.Get<SpawnWaveSystem> (true);
	}

	public void Step ()
	{
		// Counting and milestones stop after 26 waves; one wave is counted per step in which
		// waveEnded is set.
		if (_waveSystem.waveEnded && _wavesCompleted < 26)
		{
			_wavesCompleted ++;
			
			Debug.Log("Waves completed: " + _wavesCompleted);
			
			if (_wavesCompleted == 3)
			{
				//at 3 add aoe
				Debug.Log("Adding AOE");
				AddItemsToWave (_aoe);
			}
			else if (_wavesCompleted == 9 )
			{
				//at 9 go back to core only
				Debug.Log("Going back to core.");
				_waveSystem.ClearRecords();
				AddItemsToWave(_core);
			}
			else if (_wavesCompleted == 12)
			{
				//at 12 add juggle
				Debug.Log ("Adding juggle");
				AddItemsToWave(_juggle);
			}
			else if (_wavesCompleted == 17)
			{
				//at 17 go back to core and add burst
				Debug.Log("Adding burst");
				_waveSystem.ClearRecords();
				AddItemsToWave(_core);
				AddItemsToWave(_burst);
			} 
			else if (_wavesCompleted == 25)
			{
				//at 25 add aoe and juggle
				Debug.Log("Free for all!!!!!");
				AddItemsToWave(_aoe);
				AddItemsToWave(_juggle);
			}
		}
	}
	
	/// <summary>
	/// Appends records in array order; a null array, as left by Dispose, throws.
	/// </summary>
	protected void AddItemsToWave(ItemRecord[] items)
	{
		for (int j = 0; j < items.Length; j++)
		{
			_waveSystem.AddRecord(items[j]);
		}
	}
	
	public void Dispose ()
	{
		_waveSystem = null;
		_core = null;
		_burst = null;
		_aoe = null;
		_juggle = null;
	}
}
