/*
 * Plays sound effects for triggered swipes. On the first Step, and whenever the spawn system
 * reports a changed item list, InitSounds registers an "sfx" channel and a "slice" group of the
 * standard clips. It also adds per-item clips keyed by item id plus "SliceFX", "JuggleFX" or
 * "AOEFX". Each Step then plays the item or area-effect sound for each triggered swipe, plus one
 * random generic slice sound for standard swipes, limited by a cooldown. Initialize must run
 * before Step; the tutorial and spawn systems are optional.
 */
using UnityEngine;
using Bombe;
using System;
using System.Collections.Generic;
using LANNEVAN.Sound;

public class PlayItemSFXSystem : Disposable, IStepSystem, ISystem
{
protected SoundSystem _sound;
	protected ProcessSwipesSystem _swipeSystem;

	protected ProcessInputSystem _inputSystem;

	protected SpawnWaveSystem _spawnSystem;

	protected TutorialPlaybackSystem _tutorial;

	protected SystemManager _manager;

    /// <summary>
    /// Cooldown for the generic slice sound, counting down by step delta. It is set to 2 after the
    /// sound plays and reset to 0 on mouse release.
    /// </summary>
    protected float _elapsed;
	protected AudioClip[] _standardSlices;

	protected bool _firstStep = true;


	public PlayItemSFXSystem(AudioClip[] standardSlices)
	{
        _standardSlices = standardSlices;
	}

	public void Initialize(SystemManager manager)
	{
		_sound = manager.Get<SoundSystem>(true);
		_swipeSystem = manager.Get<ProcessSwipesSystem>(true);
		_tutorial = manager.Get<TutorialPlaybackSystem>(false);
		_manager = manager;
		_inputSystem = manager.Get<ProcessInputSystem>(true);
		_spawnSystem = manager.Get<SpawnWaveSystem>(false);
	}

	protected void InitSounds()
	{
		// Slice sounds come from the tutorial's records when a tutorial runs, otherwise from the
		// spawn system's, and from none when there is neither.
		List<ItemRecord> records = _tutorial != null
            ? _tutorial.GetItemRecordsToSpawn()
            : _spawnSystem != null ? _spawnSystem.records : new List<ItemRecord>();

        _sound.manager.CreateChannel("sfx", 10, false, false);

        // Clips already in the group are skipped, so repeated calls do not add them twice.
        if (_standardSlices != null && _standardSlices.Length > 0) {
            if (!_sound.manager.HasGroup("slice")) {
               _sound.manager.CreateGroup("slice", 100, "sfx");
            }

            for (int i = 0; i < _standardSlices.Length; i++) {
                AudioClip clip = _standardSlices[i];
                if (!_sound.manager.GroupHasClip("slice", clip)) {
                    _sound.manager.AddToGroup("slice", clip);
                }
            }
        }

		for(int i = 0; i < records.Count; i++)
		{
			ItemRecord meta = records[i];
			if(meta.sliceSound != null)
			{
				// Keys are the item id plus a suffix, e.g. an item "apple" gets "appleSliceFX";
				// Step plays the clips under the same names.
				if(!_sound.manager.HasSound(meta.id + "SliceFX"))
				{
					// if we already have it loaded, dont dup it
					_sound.manager.AddClip(meta.sliceSound, meta.id + "SliceFX", "sfx");
				}
			}
			if(meta.juggleSound != null)
			{
				if(!_sound.manager.HasSound(meta.id + "JuggleFX"))
				{
					_sound.manager.AddClip(meta.juggleSound, meta.id + "JuggleFX", "sfx");
				}
			}
			if(meta.aoeSound != null)
			{
				if(!_sound.manager.HasSound(meta.id + "AOEFX"))
				{
					_sound.manager.AddClip(meta.aoeSound, meta.id + "AOEFX", "sfx");
				}
			}
		}
	}
	
	
	public void Step()
	{
		if(_firstStep || (_spawnSystem != null && _spawnSystem.itemListChanged))
		{
			_firstStep = false;
			InitSounds();
		}
		// Releasing the button clears the cooldown, so the next stroke can play a slice sound at
		// once.
		if(_inputSystem.changed && _inputSystem.current.state == MouseButtonState.Up)
		{
			_elapsed = 0;
		}
		bool hitBoss = false;
		this._elapsed -= _manager.stepDeltaTime;
		if (this._swipeSystem.swipesTriggered.Count > 0)
        {
			int standardCount = 0;
			for (int i = 0; i < this._swipeSystem.swipesTriggered.Count; i++)
			{
				Swipeable swipeable = this._swipeSystem.swipesTriggered[i];
				bool isStandard = swipeable.triggeredBy == "Standard"; 
				// This is gathered before the type checks below, so any triggered boss swipe
				// counts, standard or not.
				hitBoss |= swipeable.type.Equals(SwipeType.Boss);
				// Swipes triggered by anything other than a standard swipe or a powerup play only
				// their area-effect sound.
				if (!isStandard && swipeable.triggeredBy != "Powerup")
				{
					if (swipeable.itemMeta != null && swipeable.itemMeta.aoeSound != null)
					{
						this._sound.manager.Play(swipeable.itemMeta.id + "AOEFX", 0.7f);
					}
					continue;
				}
				if(isStandard)
				{
					standardCount ++;
				}
				if (swipeable.itemMeta == null)
				{
					continue;
				}
				// The juggle sound is nested under this check, so an item without a slice sound
				// plays neither.
				if (swipeable.itemMeta.sliceSound != null)
				{
					// The first swipe on an item plays its slice sound; later swipes on juggle
					// items play the juggle sound.
					if (swipeable.numSwipes == 0)
					{
						this._sound.manager.Play(swipeable.itemMeta.id + "SliceFX", 0.7f);
					}
					else if (swipeable.type.Equals(SwipeType.Juggle) && swipeable.itemMeta.juggleSound)
					{
						this._sound.manager.Play(swipeable.itemMeta.id + "JuggleFX", 0.7f);
					}
				}
			}

			if(standardCount > 0 && this._elapsed <= 0)
			{
				// A lone standard swipe on the boss skips the generic sound, but the cooldown is
				// still set.
				if(!hitBoss || standardCount > 1)
				{
					this._sound.manager.PlayRandom("slice", 0.7f);
				}
				this._elapsed = 2;
			}
		}
	}
	
	public void Dispose()
	{
		_sound = null;
		_swipeSystem = null;
        _standardSlices = null;
	}
}
