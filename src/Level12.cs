/*
 * Configures the swipe level tracked as Level1-2. It adds LevelGenericSystem and loads the
 * gameplay_humorous and end_approaching lines that system plays, along with intro, exit_level and
 * the shared feedback groups. It queues the same two waves as Level11 and runs a 40 second round
 * with score criteria of 30 and 45.
 */
using UnityEngine;
using Bombe;

public class Level12 : SwipeLevelSystems
{
	protected override void Awake(){
		_levelTrackingName = "Level1-2";
		base.Awake();
	}

	protected override void AddSystems(){
		base.AddSystems();
		// LevelGenericSystem plays gameplay_humorous and end_approaching at times derived from
		// EndTimedGameSystem.roundTime, so both keys must be loaded in SetupSounds.
		systems.Add<LevelGenericSystem>();
	}

	protected override void SetupSounds(){
		base.SetupSounds();
		sounds.LoadLocalized("Level1-2Gameplay/Level1-2Gameplay_001", "intro", null).SetPriority(100);
		sounds.LoadLocalized("Level1-2Gameplay/Level1-2Gameplay_002", "gameplay_humorous", null).SetPriority(100);
		sounds.LoadLocalized("Level1-2Gameplay/Level1-2Gameplay_003", "end_approaching", null).SetPriority(100);
		sounds.LoadLocalized("Level1-2Gameplay/Level1-2Gameplay_004", "exit_level", null).SetPriority(200);
		// Unlike Level11, mouserHit holds only the three shared feedback clips.
		sounds
			.CreateGroup("mouserHit", 20, "vo")
			.LoadToGroupLocalized("mouserHit", "GameplayFeedback/GameplayFeedback_25")
			.LoadToGroupLocalized("mouserHit", "GameplayFeedback/GameplayFeedback_26")
			.LoadToGroupLocalized("mouserHit", "GameplayFeedback/GameplayFeedback_27");		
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
		// With LevelGenericSystem, 40 means gameplay_humorous plays once elapsed time passes 20
		// seconds and end_approaching once it passes 40/1.333, about 30.01 seconds.
		endGame.roundTime = 40;

		var iGameTrackingSystem = systems.Get<SessionTrackingSystem>();
		iGameTrackingSystem.StartSession("Level1-2");
		iGameTrackingSystem.AddRatingCriteria( new  PlayCountAtLeast ( 1 ) );
		iGameTrackingSystem.AddRatingCriteria( new  ScoreAtLeast ( 30 , null , false) );
		iGameTrackingSystem.AddRatingCriteria( new  ScoreAtLeast ( 45 , null , false) );
		iGameTrackingSystem.session.characterPlayedAs = characterUI.characterName;

		base.AfterSystemsInitialized();
	}
}
