/*
 * Sets up the Level1-5 boss level on top of BossLevelSystems. It creates the "vo" channel and
 * loads intro, exit, item-spawn and boss-state lines, plus boss, incoming and shared feedback
 * groups. It queues a scatter and a horizontal wave and starts a Level1-5 session rated on one
 * play and on scores of 20 and 45. Unlike the swipe levels, it sets no tracking name in Awake and
 * no round time.
 */
using UnityEngine;
using Bombe;

public class Level15 : BossLevelSystems {

	protected override void SetupSounds(){
		// The channel is created before base.SetupSounds, the reverse of the tutorial classes, so
		// it already exists while the base loads its sounds.
		sounds.CreateChannel("vo", 1, true, false);//need when using channels
        base.SetupSounds();

		//single
		sounds.LoadLocalized("Level1-5Gameplay/Level1-5Gameplay_1", "intro", null).SetPriority(100); //channel default
        sounds.LoadLocalized("Level1-5Gameplay/Level1-5Gameplay_19", "exit_level").SetPriority(200); //channel default
		sounds.LoadLocalized("Level1-5Gameplay/Level1-5Gameplay_5", "spawnItem1", null).SetPriority(150); 
		sounds.LoadLocalized("Level1-5Gameplay/Level1-5Gameplay_7", "spawnItem2", null).SetPriority(150); 
		// bossSliceTimeout sits at 174, one below bossVulnerable1, and both fall between the spawn
		// lines and exit_level at 200.
		sounds.LoadLocalized("Level1-5Gameplay/Level1-5Gameplay_8", "bossVulnerable1", null).SetPriority(175); 
		sounds.LoadLocalized("Level1-5Gameplay/Level1-5Gameplay_20", "bossSliceTimeout", null).SetPriority(174); 
		
		//groups
		sounds
			.CreateGroup("bossHit", 31, "vo")
			.LoadToGroupLocalized("bossHit", "Level1-5Gameplay/Level1-5Gameplay_3")
			.LoadToGroupLocalized("bossHit", "Level1-5Gameplay/Level1-5Gameplay_4");

		sounds
			.CreateGroup("incomingHit", 25,"vo")
			.LoadToGroupLocalized("incomingHit", "Level1-5Gameplay/Level1-5Gameplay_14")
			.LoadToGroupLocalized("incomingHit", "Level1-5Gameplay/Level1-5Gameplay_15")
			.LoadToGroupLocalized("incomingHit", "Level1-5Gameplay/Level1-5Gameplay_16");
		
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
		var iGameTrackingSystem = systems.Get<SessionTrackingSystem>();
		iGameTrackingSystem.StartSession("Level1-5");
		iGameTrackingSystem.AddRatingCriteria( new  PlayCountAtLeast ( 1 ) );
		iGameTrackingSystem.AddRatingCriteria( new  ScoreAtLeast ( 20 , null , false) );
		iGameTrackingSystem.AddRatingCriteria( new  ScoreAtLeast ( 45 , null , false) );
		iGameTrackingSystem.session.characterPlayedAs = characterUI.characterName;

		base.AfterSystemsInitialized();
	}
}
