/*
 * Holds the round until a list of sounds has played through in order. SetSounds must come before
 * Initialize, which, when sounds are given, disables the spawn, clock, input playback and
 * recording systems. Step starts the first sound. On each completion, OnPlaybackDone disconnects
 * its listener and starts the next sound. After the last one it sets _resume, so the following
 * Step re-enables those systems and sets complete.
 */
using UnityEngine;
using Bombe;
using LANNEVAN.Sound;

/// <summary>
/// Plays startup effect or intro voice clips out before the game officially starts.
/// </summary>
public class PlayStartupSoundSystem : Disposable, IStepSystem, ISystem
{
	/// <summary>
	/// Empty by default, which leaves complete true and the system idle.
	/// </summary>
	protected string[] _soundIDs = new string[0];

	/// <summary>
	/// Index of the sound currently playing; it stays -1 until Initialize finds sounds.
	/// </summary>
	protected int _index = -1;

	protected bool _resume;

	protected SystemManager _manager;

	protected Disposable _playbackListener;

	public bool complete = true;

	public void SetSounds(string[] soundIDs)
	{
		// A null list keeps the previous one.
		if(soundIDs != null)
		{
			_soundIDs = soundIDs;
		}
	}
	
	public void Initialize(SystemManager manager)
	{
		_manager = manager;
		if(_soundIDs.Length > 0)
		{
			complete = false;
			_index = 0;

			SpawnWaveSystem spawn = _manager.Get<SpawnWaveSystem>(false);
			GameClockSystem clock = _manager.Get<GameClockSystem>(false);
			PlaybackInputSystem input = _manager.Get<PlaybackInputSystem>(false);
			RecordInputSystem record = _manager.Get<RecordInputSystem>(false);
			if(spawn != null)
			{
				spawn.enabled  = false;
			}
			if(clock != null)
			{
				clock.enabled = false;
			}
			if(input != null)
			{
				input.enabled = false;
			}
			if(record != null)
			{
				record.enabled = false;
			}

		}
	}

	protected void OnPlaybackDone(bool isComplete, bool wasComplete)
	{
		_playbackListener.Dispose();

		// The pre-increment moves to the next sound before the bounds check.
		if(++_index < _soundIDs.Length)
		{
			Playback p = _manager.Get<SoundSystem>(true).manager.Play(_soundIDs[_index]);
			_playbackListener = p.complete.changed.Connect(OnPlaybackDone);
			// As in Step, a playback that is already complete never raises the change.
			if(p.complete._) {
				OnPlaybackDone(true, false);
			}
		}
		else
		{
			// Re-enabling the paused systems happens in Step, not in this callback.
			_resume = true;
		}
	}
	
	public void Step()
	{
			if(!complete) {
			// The listener stays non-null after the last sound, so this block starts only the
			// first sound.
			if(_playbackListener == null) {

				Playback p = _manager.Get<SoundSystem>(true).manager.Play(_soundIDs[_index]);
				_playbackListener = p.complete.changed.Connect(OnPlaybackDone);
				if(p.complete._) {
					OnPlaybackDone(true, false);
				}
			}

			if(_resume)
			{
				complete = true;
				SpawnWaveSystem spawn = _manager.Get<SpawnWaveSystem>(false);
				GameClockSystem clock = _manager.Get<GameClockSystem>(false);
				PlaybackInputSystem input = _manager.Get<PlaybackInputSystem>(false);
				RecordInputSystem record = _manager.Get<RecordInputSystem>(false);
				if(spawn != null)
				{
					spawn.enabled  = true;
				}
				if(clock != null)
				{
					clock.enabled = true;
				}
				if(input != null)
				{
					input.enabled = true;
				}
				if(record != null)
					record.enabled = true;
			}
		
		}
	}
	
	public void Dispose()
	{
		_manager = null;
		if(_playbackListener != null)
			_playbackListener.Dispose();
	}
}
