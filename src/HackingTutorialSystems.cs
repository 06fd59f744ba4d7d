/*
 * Decides at start-up whether the hacking tutorial runs and, if it does, registers its systems and
 * sounds. Awake resolves the level name and sets _skipTutorial from the saved play count or from
 * dojo mode. AddSystems then either hands control straight to mainGame and destroys this
 * component, or adds the tutorial systems. In the second case it gives AutoBoardSolveSystem the
 * references it needs to do the same hand-off when its script ends. SetupSounds registers the
 * channels, clips and groups that the board and tutorial systems look up by key.
 */
using Bombe;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//The tutorial system is a scene that lives inside a 
//game scene that is set to ACTIVE by default.  
//It will softly procedurally decide (based on start up 
//conditions) if the tutorial should live or die.  That 
//means if it decides to die it is DESTROYED.

public class HackingTutorialSystems : LevelSystems
{
	public  BoardRoundManifest  tutorialPuzzle;
	
	public  string              levelName;

	public  LevelSystems        mainGame;
	public  GameObject[]        fourButtonBoards;
	public  GameObject[]        sixButtonBoards;
	public  GameObject[]        eightButtonBoards;
	public  ItemRecord[]        saucers;
	public  TextAsset           playback;
	public 	GameObject 			tutorialHand;

	public Signal completedWave { get; protected set; }

	public Signal allComplete { get; protected set; }

	protected bool	                            _skipTutorial;

	protected override void Awake()
	{
		// If StringLookup reports -1 for the scene name, levelName stays null. Then no play count
		// is read, and the tutorial runs unless dojo mode is on.
		if(string.IsNullOrEmpty(levelName))
		{
			levelName = SceneManager.GetActiveScene().name;
			Debug.Log(levelName);
			int id = StringLookup.GetID(levelName);
			if(id == -1)
			{
				levelName = null;
			}
		}
		if (!string.IsNullOrEmpty(levelName))
		{
			// Any earlier play of this level skips the tutorial; a count of 0 keeps it.
			_skipTutorial = GlobalSystems.Get<SessionSystem>().saved.GetPlayCount(levelName) > 0;

			if (_skipTutorial)
			{
				Debug.Log("Skipping tutorial");
			}
		}

		if (GlobalSystems.Get<DojoSystem>().isDojo._)
		{
			Debug.Log("Dojo mode!");
			// Dojo mode overrides the play-count result.
			_skipTutorial = true;
		}

		// _skipTutorial is fully decided before the base Awake runs.
		base.Awake();
	}

	protected override void AddSystems()
	{
		if (_skipTutorial)
		{
			//hand off back to the main game for processing!
			mainGame.gameObject.SetActive(true);
			mainGame.enabled = true;

			// Only this component is destroyed, not its GameObject, and no systems are added on
			// this path.
			Destroy(this);
			return;
		}

		//first off
		systems
			.Add<SoundSystem>()	//this needs to go first, so other modules can see it

			.Add(new PlaybackInputSystem(playback != null ? playback.bytes : null))

			.Add<ProcessInputSystem>()

			.Add<SwordSystem>()

			.Add(new GenerateSaucerSystem(saucers))

			.Add<TutorialHandSystem>()

			//temporary auto solve functionality
			.Add(new AutoBoardSolveSystem(tutorialHand))

			.Add<ProcessSwipesSystem>()

			.Add<ProcessSaucerSwipeSystem>()

			.Add<SaucerSwipedVOSystem>()

			.Add(new BoardGeneratorSystem(tutorialPuzzle, fourButtonBoards, sixButtonBoards, eightButtonBoards))

			.Add<HighlightBoardPatternSystem>()

			.Add<SimulatePhysicsSystem>()

			.Add<DestructSwipeableSystem>()

			.Add<ProcessBoardTapSystem>()

			.Add<BoardTapReactSystem>()

			.Add<DestroyOutOfBoundsSystem>()

			.Add<CleanupDeadParticleSystem>()

			.Add<BoardSolvedSystem>();

		// Both references are needed by the auto-solve script's final step, which activates
		// mainGame and destroys this component.
		systems.Get<AutoBoardSolveSystem>().mainLevelObject = mainGame;
		systems.Get<AutoBoardSolveSystem>().tutorialSystem = this;

		if (characterUI != null)
		{
			systems.Get<SwordSystem>().SetSwordColor(characterUI.swordStartColor, characterUI.swordEndColor);
		}
	}

	protected override void AfterSystemsInitialized()
	{
	}

	protected override void SetupSounds()
	{
		base.SetupSounds();

		//setup new channels..
		sounds.CreateChannel("vo", 1, true, false);
		sounds.CreateChannel("sfx", 99, false, false);

		//nothing to do with the board...
		sounds.LoadSound("SFX/SFX_KraangCoding_Input_Negative", "negative", "sfx");
		sounds.LoadSound("SFX/SFX_KraangCoding_Input_Positive", "positive", "sfx");

		// AutoBoardSolveSystem plays these five lines by key in this order: haveShields,
		// useTablet, theyUsePatterns, patternsMadeOfShapes, callOutPattern.
		sounds
			.LoadLocalized("Level3-3Tutorial/HackingTutorial_1", "haveShields", "vo")
			.SetPriority(0);

		sounds
			.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_906", "useTablet", "vo")
			.SetPriority(0);

		sounds
			.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_907", "theyUsePatterns", "vo")
			.SetPriority(0);

		sounds
			.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_908", "patternsMadeOfShapes", "vo")
			.SetPriority(0);

		sounds
			.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_910", "callOutPattern", "vo")
			.SetPriority(1);

		// Board
		sounds
			.LoadLocalized("Level3-3Gameplay/Level3-3Gameplay_1010", "outro", "vo")
			.SetPriority(30);

		// The shape and colour keys match the lower-cased names of the SShape and SColor members.
		sounds
			.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_912", "rectangle", "vo")
			.SetPriority(10);
		sounds
			.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_913", "triangle", "vo")
			.SetPriority(10);
		sounds
			.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_914", "pentagon", "vo")
			.SetPriority(10);
		sounds
			.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_915", "circle", "vo")
			.SetPriority(10);
		sounds
			.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_916", "star", "vo")
			.SetPriority(10);
		sounds
			.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_917", "diamond", "vo")
			.SetPriority(10);

		sounds
			.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_919", "blue", "vo")
			.SetPriority(10);
		sounds
			.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_920", "red", "vo")
			.SetPriority(10);
		sounds
			.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_921", "yellow", "vo")
			.SetPriority(10);
		sounds
			.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_922", "orange", "vo")
			.SetPriority(10);
		sounds
			.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_923", "green", "vo")
			.SetPriority(10);
		sounds
			.LoadLocalized("Level3-3Tutorial/Level3-3Tutorial_924", "pink", "vo")
			.SetPriority(10);

		// Groups hold several clips under one key. BoardSolvedSystem plays "hackSuccess",
		// BoardInactivitySystem plays "inactivityHack" and BoardTapReactSystem plays "wrongShape",
		// all through PlayRandom.
		sounds
			.CreateGroup("hackSuccess", 20, "vo")
			.LoadToGroupLocalized("hackSuccess", "Level3-3Gameplay/Level3-3Gameplay_991")
			.LoadToGroupLocalized("hackSuccess", "Level3-3Gameplay/Level3-3Gameplay_992")
			.LoadToGroupLocalized("hackSuccess", "Level3-3Gameplay/Level3-3Gameplay_993")
			.LoadToGroupLocalized("hackSuccess", "Level3-3Gameplay/Level3-3Gameplay_994")
			.LoadToGroupLocalized("hackSuccess", "Level3-3Gameplay/Level3-3Gameplay_995");


		sounds
			.CreateGroup("inactivityHack", 8, "vo")
			.LoadToGroupLocalized("inactivityHack", "Level3-3Tutorial/Level3-3Tutorial_926");


		sounds
			.CreateGroup("wrongShape", 9, "vo")
			.LoadToGroupLocalized("wrongShape", "Level3-3Tutorial/Level3-3Tutorial_928")
			.LoadToGroupLocalized("wrongShape", "Level3-3Tutorial/Level3-3Tutorial_929")
			.LoadToGroupLocalized("wrongShape", "Level3-3Tutorial/Level3-3Tutorial_930")
			.LoadToGroupLocalized("wrongShape", "Level3-3Tutorial/Level3-3Tutorial_931");


		sounds
			.CreateGroup("showCorrectShape", 15, "vo")
			.LoadToGroupLocalized("showCorrectShape", "Level3-3Tutorial/Level3-3Tutorial_932")
			.LoadToGroupLocalized("showCorrectShape", "Level3-3Tutorial/Level3-3Tutorial_933");
			

		// Kombat
		sounds
			.LoadLocalized("Level3-3Gameplay/Level3-3Gameplay_999", "slashedShieldsDown1", "vo")
			.SetPriority(10);
		sounds
			.LoadLocalized("Level3-3Gameplay/Level3-3Gameplay_1000", "slashedShieldsDown2", "vo")
			.SetPriority(10);
		sounds
			.LoadLocalized("Level3-3Gameplay/Level3-3Gameplay_1001", "slashedShieldsDown3", "vo")
			.SetPriority(10);

		sounds.CreateGroup("newWave", 19, "vo")
			.LoadToGroupLocalized("newWave", "Level3-3Gameplay/Level3-3Gameplay_1002")
			.LoadToGroupLocalized("newWave", "Level3-3Gameplay/Level3-3Gameplay_1003");

	}
}
