/*
 * Sets up the hacking level. Awake records the dojo flag, and AddSystems uses it to pick dojo or
 * standard puzzles and to choose between a 45-second timed ending and the standard ending.
 * SetupSounds loads the effect clips and the voice lines, some as alternatives grouped under one
 * key. AfterSystemsInitialized starts session tracking, adding rating criteria only outside dojo.
 * Play and completion states go to analytics from Awake and OnDestroy.
 */
using Bombe;
using LANNEVAN.Sound;
using UnityEngine;

public class HackingLevelSystems : LevelSystems {
    public Signal completedWave  { get; protected set; }
    /// <summary>
    /// new hides LevelSystems' allComplete, so code holding a LevelSystems reference reaches the
    /// base member, not this one.
    /// </summary>
    public new Signal allComplete { get; protected set; }

    public BoardRoundManifest standardPuzzles;
	public BoardRoundManifest dojoPuzzles;
    /// <summary>
    /// Board prefabs by button count, handed with the chosen manifest to BoardGeneratorSystem.
    /// </summary>
    public GameObject [] fourButtonBoards;
    public GameObject [] sixButtonBoards;
    public GameObject [] eightButtonBoards;
    public ItemRecord [] saucers;

	//set in awake
	protected bool _isDojo;

	protected override void Awake(){
		// Read before base.Awake so it is already set if base.Awake leads into AddSystems.
		_isDojo = GlobalSystems.Get<DojoSystem>(true).isDojo._;

		base.Awake ();

		// Reports the play state with siteSection Dojo or Adventure.
		OmnitureRequest.TrackState ("Level_Play_KraangCoding", new string[]{"siteSection", _isDojo ? "Dojo" : "Adventure"} );
	}

	public override void OnDestroy(){
		base.OnDestroy ();
		// Completion is reported after the base cleanup, tagged like the play state.
		OmnitureRequest.TrackState ("Level_Complete_KraangCoding", new string[]{"siteSection", _isDojo ? "Dojo" : "Adventure"} );
	}

	// Add all systems you will use in your level
    protected override void AddSystems() {
		var puzzles = _isDojo ? dojoPuzzles : standardPuzzles;

		systems
			.Add<SoundSystem>()
			.Add<PlayStartupSoundSystem>()
			.Add<MouseInputSystem>()
			.Add<ProcessInputSystem>()
			.Add<SwordSystem>()
			.Add(new GenerateSaucerSystem(saucers))
			.Add<PlaySaucerIntroVOSystem>()
			.Add<ProcessSwipesSystem>()
			.Add<ProcessSaucerSwipeSystem>()
			.Add<SaucerSwipedVOSystem>()
			.Add<SaucerInactivityVOSystem>()
			.Add(new BoardGeneratorSystem(puzzles, fourButtonBoards, sixButtonBoards, eightButtonBoards))
			.Add<HighlightBoardPatternSystem>()
			.Add<SimulatePhysicsSystem>()
			.Add<DestructSwipeableSystem>()
			.Add<ProcessBoardTapSystem>()
			.Add<BoardTapReactSystem>()
			.Add<BoardInactivitySystem>()
			.Add<DestroyOutOfBoundsSystem>()
			.Add<CleanupDeadParticleSystem>()
			.Add<BoardSolvedSystem>()
			.Add<TrackMissedSwipesSystem>()
			.Add<SessionTrackingSystem>();


		// Dojo games are timed by a clock and a timed end; roundTime is set on the instance just
		// added, so Get must come after Add.
		if (GlobalSystems.Get<DojoSystem>(true).isDojo._) {
			systems.Add<GameClockSystem>();
			systems.Add<EndTimedGameSystem>();
			systems.Add<HackingGameEndDojoSystem>();

			systems.Get<EndTimedGameSystem>(true).roundTime = 45.0f;
		} else {
			systems.Add<HackingGameEndSystem>();
		}

		// Sword colors are applied only when a character UI is set.
		if(characterUI != null)
		{
			systems.Get<SwordSystem>(true).SetSwordColor(characterUI.swordStartColor, characterUI.swordEndColor);
		}


		// intro1 is the key given to the intro clip in SetupSounds.
		systems.Get<PlayStartupSoundSystem>(true).SetSounds(new string[]{"intro1"});
    }

    protected override void SetupSounds() {
        base.SetupSounds();

		// Every sound and group below names one of these two channels, vo or sfx.
		sounds.CreateChannel("vo", 1, true, false);
		sounds.CreateChannel("sfx", 99, false, false);
 
		sounds.LoadSound("SFX/SFX_KraangCoding_Input_Negative", "negative", "sfx");
		sounds.LoadSound("SFX/SFX_KraangCoding_Input_Positive", "positive", "sfx");
		sounds.LoadSound("SFX/saucer_hack_success", "hackSuccessSFX", "sfx");

		// Priorities on the voice lines range from 0 for the intro to 40 for the exit lines.
		sounds.LoadLocalized("Level3-3Gameplay/Level3-3Gameplay_950", "intro1", "vo").SetPriority(0);
		sounds.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_910", "callOutPattern", "vo").SetPriority(1);

		sounds.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_911", "thePatternIs", "vo").SetPriority(10);
		sounds.LoadLocalized("Level3-3Gameplay/Level3-3Gameplay_990", "whatNext", "vo").SetPriority(10);
		sounds.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_930", "oops", "vo").SetPriority(10);

		// Dojo loads its own exit_level plus exit_level_zero; adventure loads only exit_level.
		if (!GlobalSystems.Get<DojoSystem>(true).isDojo._){
			sounds.LoadLocalized("Level3-3Gameplay/Level3-3Gameplay_1010", "exit_level", "vo").SetPriority(40);
		} else {
			sounds.LoadLocalized("Level3-3Gameplay/HackingGameplay_63", "exit_level", "vo").SetPriority(40);
			sounds.LoadLocalized("Level3-3Gameplay/HackingGameplay_61", "exit_level_zero", "vo").SetPriority(40);
		}

		//A) Rectangle
		sounds.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_912", "rectangle", "vo").SetPriority(10);
		//B) Triangle
		sounds.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_913", "triangle", "vo").SetPriority(10);
		//C) Pentagon
		sounds.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_914", "pentagon", "vo").SetPriority(10);
		//D) Circle
		sounds.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_915", "circle", "vo").SetPriority(10);
		//E) Star
		sounds.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_916", "star", "vo").SetPriority(10);
		//F) Diamond
		sounds.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_917", "diamond", "vo").SetPriority(10);
		//Blue
		sounds.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_919", "blue", "vo").SetPriority(10);
		//Red
		sounds.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_920", "red", "vo").SetPriority(10);
		//Yellow
		sounds.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_921", "yellow", "vo").SetPriority(10);
		//Orange
		sounds.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_922", "orange", "vo").SetPriority(10);
		//Green
		sounds.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_923", "green", "vo").SetPriority(10);
		//Pink
		sounds.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_924", "pink", "vo").SetPriority(10);

		// A group holds alternative lines under one key; hackSuccess has five lines and priority
		// 20.
		sounds.CreateGroup("hackSuccess", 20, "vo").LoadToGroupLocalized("hackSuccess", "Level3-3Gameplay/Level3-3Gameplay_991").LoadToGroupLocalized("hackSuccess", "Level3-3Gameplay/Level3-3Gameplay_992")
			.LoadToGroupLocalized("hackSuccess", "Level3-3Gameplay/Level3-3Gameplay_993").LoadToGroupLocalized("hackSuccess", "Level3-3Gameplay/Level3-3Gameplay_994")
				.LoadToGroupLocalized("hackSuccess", "Level3-3Gameplay/Level3-3Gameplay_995");

		sounds.CreateGroup("inactivityHack", 8, "vo").LoadToGroupLocalized("inactivityHack", "Level3-3Tutorial/Level3-3Tutorial_926");

		sounds.CreateGroup("inactivitySlash", 8, "vo").LoadToGroupLocalized("inactivitySlash", "Level3-3Gameplay/Level3-3Gameplay_996")
			.LoadToGroupLocalized("inactivitySlash", "Level3-3Gameplay/Level3-3Gameplay_997").LoadToGroupLocalized("inactivitySlash", "Level3-3Gameplay/Level3-3Gameplay_998");

		sounds.CreateGroup("correctShape", 10, "vo").LoadToGroupLocalized("correctShape", "Level3-3Gameplay/Level3-3Gameplay_1011")
			.LoadToGroupLocalized("correctShape", "Level3-3Gameplay/Level3-3Gameplay_1012").LoadToGroupLocalized("correctShape", "Level3-3Gameplay/Level3-3Gameplay_1013");

		sounds.CreateGroup("wrongShape", 9, "vo").LoadToGroupLocalized("wrongShape", "Level3-3Tutorial/Level3-3Tutorial_928").LoadToGroupLocalized("wrongShape", "Level3-3Tutorial/Level3-3Tutorial_929")
			.LoadToGroupLocalized("wrongShape", "Level3-3Tutorial/Level3-3Tutorial_930").LoadToGroupLocalized("wrongShape", "Level3-3Tutorial/Level3-3Tutorial_931");

		sounds.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_932", "showCorrectShapeShape", "vo").SetPriority(10);
		sounds.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_933", "showCorrectShapeColor", "vo").SetPriority(10);

		sounds.LoadLocalized("Level3-3Gameplay/Level3-3Gameplay_999", "slashedShieldsDown1", "vo").SetPriority(10);
		sounds.LoadLocalized("Level3-3Gameplay/Level3-3Gameplay_1000", "slashedShieldsDown2", "vo").SetPriority(10);
		sounds.LoadLocalized("Level3-3Gameplay/Level3-3Gameplay_1001", "slashedShieldsDown3", "vo").SetPriority(10);

		sounds.CreateGroup("newWave", 19, "vo").LoadToGroupLocalized("newWave", "Level3-3Gameplay/Level3-3Gameplay_1002")
			.LoadToGroupLocalized("newWave", "Level3-3Gameplay/Level3-3Gameplay_1003" );
    }

	protected override void AfterSystemsInitialized(){
		// Dojo sessions carry no rating criteria. Adventure sessions add three: played at least
		// once, fewer than 3 wrong guesses, and fewer than 1.
		SessionTrackingSystem tracking = systems.Get<SessionTrackingSystem>(true);
		if (GlobalSystems.Get<DojoSystem>(true).isDojo._) {
			tracking.StartSession("DojoHack");
		} else {
			tracking.StartSession("Level3-3");

			tracking.AddRatingCriteria(new PlayCountAtLeast(1));
			tracking.AddRatingCriteria(new IncorrectGuessesLessThan(3));
			tracking.AddRatingCriteria(new IncorrectGuessesLessThan(1));
		}

		tracking.session.characterPlayedAs = "donnie";

		// The base call runs last, after the session has started.
		base.AfterSystemsInitialized ();
	}
}
