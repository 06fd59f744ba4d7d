/*
 * Exposes the sound manager held by the scene LevelSystems object whose systems equals this system
 * manager; Step does nothing.
 */
using System;
using Bombe;
using UnityEngine;

public class SoundSystem : Disposable, IStepSystem, ISystem
{
	public LANNEVAN.Sound.SndMan manager { get; private set; }

	public void Initialize (SystemManager systems)
	{
		LevelSystems[] allSystems = UnityEngine.Object.FindObjectsOfType<LevelSystems>();
		int counter = allSystems.Length;
		// The loop walks backwards, so if several match, the one with the lowest index is kept.
		while (counter-- > 0)
		{
			if (allSystems[counter].systems != null && allSystems[counter].systems.Equals(systems))
			{
				manager = allSystems[counter].sounds;
			}
		}
	}

	public void Step ()
	{
	}

	public void Dispose ()
	{
		manager = null;
	}
}
