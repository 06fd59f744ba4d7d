using Bombe;
using LANNEVAN.Sound;
using UnityEngine;

/// <summary>
/// The pizza launcher (Level2-3, and the dojo's pizza game): drags aim the launcher, taps fire
/// pizzas at parachuting footbots. Lives on the Main Camera beside its SndMan and the
/// PizzaLauncherSpawnController that the spawn system reads at construction. The first story
/// play runs PizzaLauncherTutorial (recorded input and the hand) before the game starts; later
/// plays start at once, and the dojo starts in the spawn system itself, with no clock.
/// </summary>
public class PizzaLauncherLevelSystems : LevelSystems
{
	/// <summary>
	/// The tutorial's recorded input: 16-byte records of step, x, y (world units) and state.
	/// </summary>
	public TextAsset tutorialPlayback;

	protected bool _isDojo;
	protected bool _playTutorial;

	protected override void Awake()
	{
		// Read before base.Awake, since AddSystems and SetupSounds rely on them.
		_isDojo = GlobalSystems.Get<DojoSystem>(true).isDojo._;
		_playTutorial = !_isDojo && GlobalSystems.Get<SessionSystem>(true).saved.GetPlayCount("Level2-3") == 0;
		_levelTrackingName = "Level2-3";
		base.Awake();
	}

	/// <summary>
	/// Input sources come before ProcessInputSystem so their samples are read in the same step;
	/// the tutorial goes last, since it holds off the systems added before it.
	/// </summary>
	protected override void AddSystems()
	{
		systems
			.Add<SoundSystem>()
			.Add<GameClockSystem>()
			.Add<MouseInputSystem>();
		if (_playTutorial)
		{
			systems.Add(new PlaybackInputSystem(tutorialPlayback != null ? tutorialPlayback.bytes : null));
		}
		systems
			.Add<ProcessInputSystem>()
			.Add<PizzaLauncherInputSystem>()
			.Add<SimulatePhysicsSystem>()
			.Add<PizzaLauncherSpawnSystem>()
			.Add<EndPizzaLauncherGameSystem>()
			.Add<SessionTrackingSystem>();
		if (_playTutorial)
		{
			systems
				.Add<TutorialHandSystem>()
				.Add<PizzaLauncherTutorial>();
		}
	}

	/// <summary>
	/// One voice at a time on "vo", the default channel; the intro and outro outrank the lines
	/// played during the round.
	/// </summary>
	protected override void SetupSounds()
	{
		base.SetupSounds();
		sounds.CreateChannel("vo", 1, true, true);

		sounds.LoadLocalized("Level2-3Gameplay/Level2-3Gameplay_778", "gameplay_intro").SetPriority(200);
		sounds.LoadLocalized("Level2-3Gameplay/Level2-3Gameplay_779", "gameplay_slidefinger").SetPriority(100);
		sounds.LoadLocalized("Level2-3Gameplay/Level2-3Gameplay_780", "gameplay_tapfire").SetPriority(100);
		sounds.LoadLocalized("Level2-3Gameplay/Level2-3Gameplay_781", "gameplay_humorous").SetPriority(110);
		sounds.LoadLocalized("Level2-3Gameplay/Level2-3Gameplay_782", "gameplay_encourage1").SetPriority(100);
		sounds.LoadLocalized("Level2-3Gameplay/Level2-3Gameplay_783", "gameplay_encourage2").SetPriority(100);
		sounds.LoadLocalized("Level2-3Gameplay/Level2-3Gameplay_784", "gameplay_encourage3").SetPriority(100);
		sounds.LoadLocalized("Level2-3Gameplay/Level2-3Gameplay_785", "gameplay_fail").SetPriority(100);
		sounds.LoadLocalized("Level2-3Gameplay/Level2-3Gameplay_786", "gameplay_outro").SetPriority(200);
		sounds.LoadLocalized("Level2-3Gameplay/Level2-3Gameplay_787", "gameplay_outro_zero").SetPriority(200);

		if (_playTutorial)
		{
			// Priorities rise in the order of the tutorial steps.
			sounds.LoadLocalized("Level2-3Tutorial/Level2-3Tutorial_770", "tutorial_intro").SetPriority(0);
			sounds.LoadLocalized("Level2-3Tutorial/Level2-3Tutorial_771", "tutorial_slidefinger").SetPriority(1);
			sounds.LoadLocalized("Level2-3Tutorial/Level2-3Tutorial_772", "tutorial_tapfire").SetPriority(2);
			sounds.LoadLocalized("Level2-3Tutorial/Level2-3Tutorial_774", "tutorial_youtryit").SetPriority(3);
			sounds.LoadLocalized("Level2-3Tutorial/Level2-3Tutorial_775", "tutorial_hint").SetPriority(4);
			sounds.LoadLocalized("Level2-3Tutorial/Level2-3Tutorial_776", "tutorial_hint2").SetPriority(5);
			sounds.LoadLocalized("Level2-3Tutorial/Level2-3Tutorial_777", "tutorial_outro").SetPriority(6);
		}
	}

	/// <summary>
	/// The session and its rating criteria; with no tutorial the story round starts at once.
	/// </summary>
	protected override void AfterSystemsInitialized()
	{
		SessionTrackingSystem tracking = systems.Get<SessionTrackingSystem>(true);
		if (_isDojo)
		{
			tracking.StartSession("DojoPizza");
		}
		else
		{
			tracking.StartSession("Level2-3");
			tracking.AddRatingCriteria(new PlayCountAtLeast(1));
			tracking.AddRatingCriteria(new ScoreAtLeast(10));
			tracking.AddRatingCriteria(new ScoreAtLeast(20));

			if (!_playTutorial)
			{
				systems.Get<PizzaLauncherSpawnSystem>(true).StartGame();
			}
		}
		tracking.session.characterPlayedAs = "mikey";

		base.AfterSystemsInitialized();
	}
}
