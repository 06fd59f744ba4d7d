using Bombe;
using UnityEngine;

/// <summary>
/// The slicing levels: waves of items thrown up from below the screen, the input turned into a
/// sword and swipes, swiped items scored, juggled or broken, and the round timed by
/// EndTimedGameSystem. Each system is added after the ones it reads, so one step flows from
/// the input to the score, the session and the end of the round.
/// </summary>
public class SwipeLevelSystems : LevelSystems
{
	public ItemRecord[] startingSwipeables;

	/// <summary>
	/// The first level of the game; subclasses set it before base.AddSystems.
	/// </summary>
	protected bool _isFirstLevel;

	/// <summary>
	/// "vo" is the default channel: the levels load their lines with a null channel.
	/// </summary>
	protected override void SetupSounds()
	{
		base.SetupSounds();
		if (sounds.ChannelIndex("vo") < 0)
		{
			sounds.CreateChannel("vo", 1, true, true);
		}
		sounds.SetDefaultChannel("vo");
	}

	protected override void AddSystems()
	{
		base.AddSystems();

		systems
			.Add<SoundSystem>()
			.Add<GameClockSystem>()
			.Add<PlayStartupSoundSystem>()
			.Add<MouseInputSystem>()
			.Add<ProcessInputSystem>()
			.Add<SwordSystem>()
			.Add<SimulatePhysicsSystem>()
			.Add<SortPhysicsSystem>()
			.Add<SpineUpdateSystem>()
			.Add<SpawnWaveSystem>()
			.Add<SpawnPowerupSystem>()
			.Add<SpeedAdjustmentSystem>()
			.Add<ProcessSwipesSystem>()
			.Add<ProcessAOESystem>()
			.Add<ProcessSuccessfulSwipeSystem>()
			.Add<ProcessJuggleSystem>()
			.Add<ProcessComboSystem>()
			.Add<ProcessScoreSystem>()
			.Add<DestructSwipeableSystem>()
			.Add(new PlayItemSFXSystem(characterUI != null ? characterUI.swordHitSound : null))
			.Add<DisplayScoreSystem>()
			.Add<TrackMissedSwipesSystem>()
			.Add<DestroyOutOfBoundsSystem>()
			.Add<CleanupDeadParticleSystem>()
			.Add<SessionTrackingSystem>()
			.Add<EndTimedGameSystem>();

		if (characterUI != null)
		{
			systems.Get<SwordSystem>(true).SetSwordColor(characterUI.swordStartColor, characterUI.swordEndColor);
		}
		systems.Get<PlayStartupSoundSystem>(true).SetSounds(new string[]{"intro"});

		SpawnWaveSystem spawn = systems.Get<SpawnWaveSystem>(true);
		if (startingSwipeables != null)
		{
			for (int i = 0; i < startingSwipeables.Length; i++)
			{
				spawn.AddRecord(startingSwipeables[i]);
			}
		}
	}

	/// <summary>
	/// The score shown is the ScoreUI in the scene, handed over on the first step, once every
	/// object of the scene has started (the ScoreUI finds its text in Start).
	/// </summary>
	protected override void FixedUpdate()
	{
		if (!_scoreUIConnected && systems != null)
		{
			_scoreUIConnected = true;
			GameObject scoreObject = GameObject.Find("ScoreUI");
			ScoreUI scoreUI = scoreObject != null ? scoreObject.GetComponent<ScoreUI>() : null;
			if (scoreUI != null)
			{
				systems.Get<DisplayScoreSystem>(true).SetScoreUI(scoreUI);
			}
		}
		base.FixedUpdate();
	}

	private bool _scoreUIConnected;
}
