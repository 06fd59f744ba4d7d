/*
 * Configures the first swipe level. It names the level for tracking, flags it as the first level
 * and adds Level11System. It loads its voice lines and feedback groups, queues two spawn waves,
 * and sets a 30 second round with three rating criteria. Each override calls its base version, so
 * the shared setup still runs around these additions.
 */
using UnityEngine;
using Bombe;

public class Level11 : SwipeLevelSystems
{
	protected override void Awake(){
		// Assigned before base.Awake, so the name is already in place while the base class runs
		// its own Awake.
		_levelTrackingName = "Level1-1";
		base.Awake();
	}

	protected override void AddSystems(){
		// Set before base.AddSystems runs, so base logic that reads the flag during that call sees
		// true; Level11System is added after the base systems.
		_isFirstLevel = true;
		base.AddSystems();
		systems.Add<Level11System>();
	}

	protected override void SetupSounds(){
		base.SetupSounds();

		//single
		sounds.LoadLocalized("Level1-1Gameplay/Level1-1Gameplay_140", "intro", null).SetPriority(100); //channel default
        sounds.LoadLocalized("Level1-1Gameplay/Level1-1Gameplay_153", "exit_level") .SetPriority(200); //channel default
		sounds.LoadLocalized("Level1-1Gameplay/Level1-1Gameplay_147_alt", "gameplay_humorous", null).SetPriority(100); 
		sounds.LoadLocalized("Level1-1Gameplay/Level1-1Gameplay_152", "end_approaching", null).SetPriority(100); 
		
		//groups
		sounds
			.CreateGroup("mouserHit", 20, "vo")
			.LoadToGroupLocalized("mouserHit", "GameplayFeedback/GameplayFeedback_25")
			.LoadToGroupLocalized("mouserHit", "GameplayFeedback/GameplayFeedback_26")
			.LoadToGroupLocalized("mouserHit", "GameplayFeedback/GameplayFeedback_27")
			.LoadToGroupLocalized("mouserHit", "Level1-1Gameplay/Level1-1Gameplay_150_alt");
        sounds
			.CreateGroup("mouserMiss", 20, "vo")
			.LoadToGroupLocalized("mouserMiss", "GameplayFeedback/GameplayFeedback_28")
			.LoadToGroupLocalized("mouserMiss", "GameplayFeedback/GameplayFeedback_29");
		sounds
			.CreateGroup("bombHit", 30, "vo")
			.LoadToGroupLocalized("bombHit", "GameplayFeedback/GameplayFeedback_42")
			.LoadToGroupLocalized("bombHit", "GameplayFeedback/GameplayFeedback_43")
			.LoadToGroupLocalized("bombHit", "GameplayFeedback/GameplayFeedback_44")	
			.LoadToGroupLocalized("bombHit", "GameplayFeedback/GameplayFeedback_45");
		sounds
			.CreateGroup("bombSpawn", 30, "vo")
			.LoadToGroupLocalized("bombSpawn", "GameplayFeedback/GameplayFeedback_47");
	}

	protected override void AddWaves(){
		var waveSystem = systems.Get<SpawnWaveSystem>();

		waveSystem.AddWave<ScatterWave>(4); //scatter
		waveSystem.AddWave<HorizontalWave>(1); //horizontal
	}

	protected override void AfterSystemsInitialized(){
		var endGame = systems.Get<EndTimedGameSystem>();
		// Level12 and Level14 set 40 and 50 here, so this is the shortest of the three timed
		// rounds.
		endGame.roundTime = 30;

		var iGameTrackingSystem = systems.Get<SessionTrackingSystem>();
		iGameTrackingSystem.StartSession("Level1-1");
		// The criteria are added in this order: one play, then scores of at least 20 and at least
		// 25.
		iGameTrackingSystem.AddRatingCriteria( new  PlayCountAtLeast ( 1 ) );
		iGameTrackingSystem.AddRatingCriteria( new  ScoreAtLeast ( 20 , null , false) );
		iGameTrackingSystem.AddRatingCriteria( new  ScoreAtLeast ( 25 , null , false) );
		iGameTrackingSystem.session.characterPlayedAs = characterUI.characterName;

		base.AfterSystemsInitialized();
	}
}
