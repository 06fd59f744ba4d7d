/*
 * Plays one looping background track on an AudioSource that Initialize adds to the GlobalSystems
 * object, so Initialize must run before SetBackgroundMusic. Two animated volumes advance each
 * step: the overall volume reaches AudioListener.volume through its change callback, and the music
 * volume is copied onto the source in Step. When the app loses focus, the music volume drops to
 * zero and its last value is kept in a static field. Regaining focus restores that value.
 */
using UnityEngine;
using Bombe;

public class GlobalSoundSystem : Disposable, IStepSystem, ISystem
{
	public AudioSource backgroundMusic;

	public AnimatedFloat backgroundMusicVolume { get; private set; }
	public AnimatedFloat volume { get; private set; }

	private static float _prevUnpausedMusicVolume = 1f;
	private SystemManager _manager;
	private Disposable _focusChangeConnection;

	public void Initialize(SystemManager manager)
	{
		_manager = manager;
		backgroundMusic = GlobalSystems.instance.gameObject.AddComponent<AudioSource>();
		volume = new AnimatedFloat(1f, OnVolumeChange);
		backgroundMusicVolume = new AnimatedFloat(1f);
		_prevUnpausedMusicVolume = backgroundMusicVolume;

		var focusSystem = _manager.Get<FocusSystem>(true);

		if(focusSystem != null)
		{
			_focusChangeConnection = focusSystem.hasFocus.changed.Connect(OnAppFocusChanged);
		}
		else
		{
			Debug.LogWarning("Warning: Focus system not added to global systems. Will not pause audio in background on Android.");
		}
	}

	public void SetBackgroundMusic(AudioClip music, float volume = 1f)
	{
		if(backgroundMusic.clip != null)
		{
			Debug.Log(music.name);
			// A clip with a different name stops the old track. The same name only fades to the
			// new volume over 0.25 s and returns, so the track does not restart.
			if(backgroundMusic.clip.name != music.name)
			{
				backgroundMusic.Stop();
			}
			else
			{
				backgroundMusicVolume.AnimateTo(volume, 0.25f);
				return;
			}
		}

		// Recorded here so that regaining focus restores this volume and not the one from before
		// the change.
		_prevUnpausedMusicVolume = volume;

		backgroundMusic.clip = music;
		backgroundMusic.volume = volume;
		backgroundMusic.loop = true;
		backgroundMusicVolume._ = volume;

		if(!backgroundMusic.isPlaying)
		{
			backgroundMusic.Play();
		}
	}

	public void StopBackgroundMusic()
	{
		if(backgroundMusic.clip != null)
		{
			backgroundMusic.Stop();
			backgroundMusic.clip = null;
		}
	}

	public void Step()
	{
		backgroundMusicVolume.Update(_manager.stepDeltaTime);
		volume.Update(_manager.stepDeltaTime);

		// Written only while a clip plays and the value differs, so a stopped source keeps its
		// volume.
		if(backgroundMusic.clip != null && backgroundMusic.isPlaying && backgroundMusicVolume != backgroundMusic.volume)
		{
			backgroundMusic.volume = backgroundMusicVolume;
		}
	}

	void OnVolumeChange(float nNewVal, float nOldVal)
	{
		AudioListener.volume = nNewVal;
	}

	void OnAppFocusChanged(bool isFocused, bool wasFocused)
	{
		if(!isFocused)
		{
			// Saved before zeroing, so a second focus loss would store zero.
			_prevUnpausedMusicVolume = backgroundMusicVolume;
			backgroundMusicVolume._ = 0f;
		}
		else
		{
			backgroundMusicVolume._ = _prevUnpausedMusicVolume;
		}
	}

	public void Dispose()
	{
		if(backgroundMusic != null)
		{
			GameObject.Destroy(backgroundMusic);
			backgroundMusic = null;
		}

		if(_focusChangeConnection != null)
			_focusChangeConnection.Dispose();

		_manager = null;
	}
}
