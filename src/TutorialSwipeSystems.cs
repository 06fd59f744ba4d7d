using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The first-play tutorial of a slicing level, beside the level's own systems (kept disabled until the
/// hand-over). Played before or in dojo mode it hands over at once and removes itself; otherwise it runs
/// its TutorialRecord (spawns, prompts, animations, lines and pauses at their frames), whose
/// PausePlaybackActions hold and let go the recorded input, drawn by the tutorial hand, and the
/// player's own input, and when the record completes it enables mainGame and removes itself. With
/// recordMode the player's own input drives it and is written to writePath, the file that playback
/// reads.
/// </summary>
public class TutorialSwipeSystems : LevelSystems
{
	public string levelName;
	public LevelSystems mainGame;
	public TutorialRecord tutorial;
	public string writePath;

	protected bool _skipTutorial;

	protected override void Awake()
	{
		// Falls back to the active scene name, which is kept only when StringLookup knows it.
		if (string.IsNullOrEmpty(levelName))
		{
			levelName = SceneManager.GetActiveScene().name;
			if (StringLookup.GetID(levelName) == -1)
			{
				levelName = null;
			}
		}
		if (!string.IsNullOrEmpty(levelName) && GlobalSystems.Get<SessionSystem>().saved.GetPlayCount(levelName) > 0)
		{
			Debug.Log("Skipping tutorial");
			_skipTutorial = true;
		}
		// Dojo mode always skips the tutorial, even on a first play.
		if (GlobalSystems.Get<DojoSystem>().isDojo._)
		{
			_skipTutorial = true;
		}

		// Base Awake runs last, since it calls AddSystems, which reads _skipTutorial.
		base.Awake();
	}

	/// <summary>
	/// "vo" is the default channel: the tutorials load their lines with a null channel, and their own
	/// CreateChannel("vo") comes after this one and is ignored.
	/// </summary>
	protected override void SetupSounds()
	{
		base.SetupSounds();
		sounds.CreateChannel("vo", 1, true, true);
		sounds.SetDefaultChannel("vo");
	}

	protected override void AddSystems()
	{
		if (_skipTutorial)
		{
			HandOver();
			return;
		}

		systems.Add<SoundSystem>();
		if (recordMode)
		{
			systems.Add<MouseInputSystem>().Add<ProcessInputSystem>().Add(new RecordInputSystem { writePath = writePath });
		}
		else
		{
			systems.Add<MouseInputSystem>().Add(new PlaybackInputSystem(tutorial.playbackDataFile != null ? tutorial.playbackDataFile.bytes : null)).Add<ProcessInputSystem>();
		}
		systems
			.Add<SwordSystem>()
			.Add<TutorialHandSystem>()
			.Add(new TutorialPlaybackSystem(tutorial))
			.Add<GeneratedPrefabSystem>()
			.Add<SpawnSwipeableSystem>()
			.Add<SimulatePhysicsSystem>()
			.Add<SortPhysicsSystem>()
			.Add<ProcessSwipesSystem>()
			.Add<ProcessAOESystem>()
			.Add<ProcessSuccessfulSwipeSystem>()
			.Add<DestructSwipeableSystem>()
			.Add(new PlayItemSFXSystem(characterUI != null ? characterUI.swordHitSound : null))
			.Add<DestroyOutOfBoundsSystem>()
			.Add<CleanupDeadParticleSystem>();

		if (characterUI != null)
		{
			systems.Get<SwordSystem>().SetSwordColor(characterUI.swordStartColor, characterUI.swordEndColor);
		}
	}

	protected override void AfterSystemsInitialized()
	{
		if (_skipTutorial)
		{
			return;
		}
		systems.Get<SpawnSwipeableSystem>().ResetRandom(tutorial.spawnRandomSeed);
		systems.Get<TutorialPlaybackSystem>().completed.Connect(HandOver).Once();
	}

	/// <summary>
	/// Back to the main game; destroying this component disposes the tutorial's systems (and writes
	/// the recording).
	/// </summary>
	protected void HandOver()
	{
		if (!_skipTutorial)
		{
			Debug.Log("Tutorial complete");
		}
		mainGame.gameObject.SetActive(true);
		mainGame.enabled = true;
		Destroy(this);
	}
}
