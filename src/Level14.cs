/*
 * Configures the Level1-4 swipe level. It queues three waves instead of two, with a
 * WaterBalloonWave added first, and creates two extra groups keyed waterBalloonMiss and
 * waterBalloonHit. LevelGenericSystem supplies the mid-round and late-round lines, timed from the
 * 50 second round set in AfterSystemsInitialized. The session is rated on one play and on scores
 * of 20 and 50.
 */
using UnityEngine;
using Bombe;

public class Level14 : SwipeLevelSystems
{
	protected override void Awake(){
		_levelTrackingName = "Level1-4";
		base.Awake();
	}

	protected override void AddSystems(){
		base.AddSystems();
		systems.Add<LevelGenericSystem>();
	}

	protected override void SetupSounds(){
		base.SetupSounds();
		sounds.LoadLocalized("Level1-4Gameplay/Level1-4Gameplay_662", "intro", null).SetPriority(100);
		sounds.LoadLocalized("Level1-4Gameplay/Level1-4Gameplay_666", "gameplay_humorous", null).SetPriority(100);
		sounds.LoadLocalized("Level1-4Gameplay/Level1-4Gameplay_667", "end_approaching", null).SetPriority(100);
		sounds.LoadLocalized("Level1-4Gameplay/Level1-4Gameplay_668", "exit_level", null).SetPriority(200);
		// The miss group has one clip and the hit group has two, both on "vo" with value 20 like
		// the mouser groups.
		sounds
			.CreateGroup("waterBalloonMiss", 20, "vo")
			.LoadToGroupLocalized("waterBalloonMiss", "Level1-4Gameplay/Level1-4Gameplay_663");		
		sounds
			.CreateGroup("waterBalloonHit", 20, "vo")
			.LoadToGroupLocalized("waterBalloonHit", "Level1-4Gameplay/Level1-4Gameplay_664")
			.LoadToGroupLocalized("waterBalloonHit", "Level1-4Gameplay/Level1-4Gameplay_665");				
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

		// Added in this order; the other levels pass 4 and 1 for scatter and horizontal, while
		// here those become 8 and 2.
		waveSystem.AddWave<WaterBalloonWave>(3);			
		waveSystem.AddWave<ScatterWave>(8);
		waveSystem.AddWave<HorizontalWave>(2);
	}

	protected override void AfterSystemsInitialized(){
		var endGame = systems.Get<EndTimedGameSystem>();
		var spawnWave =systems.Get<SpawnWaveSystem>();
		// Only this level calls ResetRandom on the spawn wave system, passing 1000 for both
		// arguments before the round time is set.
		spawnWave.ResetRandom(1000,1000);
		// With LevelGenericSystem, 50 puts gameplay_humorous past 25 seconds and end_approaching
		// past 50/1.333, about 37.5 seconds.
		endGame.roundTime = 50;

		var iGameTrackingSystem = systems.Get<SessionTrackingSystem>();
		iGameTrackingSystem.StartSession("Level1-4");
		iGameTrackingSystem.AddRatingCriteria( new  PlayCountAtLeast ( 1 ) );
		iGameTrackingSystem.AddRatingCriteria( new  ScoreAtLeast ( 20 , null , false) );
		iGameTrackingSystem.AddRatingCriteria( new  ScoreAtLeast ( 50 , null , false) );
		iGameTrackingSystem.session.characterPlayedAs = characterUI.characterName;

		base.AfterSystemsInitialized();
	}
}
