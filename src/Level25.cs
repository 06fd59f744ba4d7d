/*
 * Sets up the Level2-5 boss level in the same structure as Level15. It creates a "vo" channel
 * before the base sounds, loads single lines for intro, spawn items and boss states, adds boss,
 * incoming and shared feedback groups, queues the usual scatter and horizontal waves and starts a
 * Level2-5 session. It differs in having a second intro line, a sprayCheeseJuggle group, two clips
 * in bombSpawn and rating scores of 30 and 50.
 */
using UnityEngine;
using Bombe;

public class Level25 : BossLevelSystems {

	protected override void SetupSounds(){
		sounds.CreateChannel("vo", 1, true, false);//need when using channels
        base.SetupSounds();

		//single
		sounds.LoadLocalized("Level2-5Gameplay/Level2-5Gameplay_1", "intro", null).SetPriority(100); //channel default
		// intro2 gets the same priority 100 as intro and, like it, is loaded with a null channel
		// argument.
		sounds.LoadLocalized("Level2-5Gameplay/Level2-5Gameplay_2", "intro2", null).SetPriority(100); //channel default
        sounds.LoadLocalized("Level2-5Gameplay/Level2-5Gameplay_15", "exit_level").SetPriority(200); //channel default
		// Both spawn lines share priority 150, as in Level15.
		sounds.LoadLocalized("Level2-5Gameplay/Level2-5Gameplay_5", "spawnItem1", null).SetPriority(150); 
		sounds.LoadLocalized("Level2-5Gameplay/Level2-5Gameplay_7", "spawnItem2", null).SetPriority(150); 
		// The boss lines keep the 175 and 174 pair used by the other boss levels, so their order
		// relative to each other is unchanged.
		sounds.LoadLocalized("Level2-5Gameplay/Level2-5Gameplay_16", "bossVulnerable1", null).SetPriority(175); 
		sounds.LoadLocalized("Level2-5Gameplay/Level2-5Gameplay_17", "bossSliceTimeout", null).SetPriority(174); 
		
		//groups
		sounds
			.CreateGroup("bossHit", 31, "vo")
			.LoadToGroupLocalized("bossHit", "Level2-5Gameplay/Level2-5Gameplay_18")
			.LoadToGroupLocalized("bossHit", "Level2-5Gameplay/Level2-5Gameplay_19");
		sounds
			.CreateGroup("incomingHit", 25,"vo")
			.LoadToGroupLocalized("incomingHit", "Level2-5Gameplay/Level2-5Gameplay_11")
			.LoadToGroupLocalized("incomingHit", "Level2-5Gameplay/Level2-5Gameplay_12");
		sounds
			.CreateGroup("mouserHit", 20, "vo")
			.LoadToGroupLocalized("mouserHit", "GameplayFeedback/GameplayFeedback_25")
			.LoadToGroupLocalized("mouserHit", "GameplayFeedback/GameplayFeedback_26")
			.LoadToGroupLocalized("mouserHit", "GameplayFeedback/GameplayFeedback_27");
		sounds
			.CreateGroup("mouserMiss", 20, "vo")
			.LoadToGroupLocalized("mouserMiss", "GameplayFeedback/GameplayFeedback_28")
			.LoadToGroupLocalized("mouserMiss", "GameplayFeedback/GameplayFeedback_29");
		// This group exists only in this level, with one clip at value 20 on "vo".
		sounds
			.CreateGroup("sprayCheeseJuggle", 20, "vo")
			.LoadToGroupLocalized("sprayCheeseJuggle", "Level2-5Gameplay/Level2-5Gameplay_9");
		sounds
			.CreateGroup("bombHit", 30, "vo")
			.LoadToGroupLocalized("bombHit", "GameplayFeedback/GameplayFeedback_42")
			.LoadToGroupLocalized("bombHit", "GameplayFeedback/GameplayFeedback_43")
			.LoadToGroupLocalized("bombHit", "GameplayFeedback/GameplayFeedback_44")	
			.LoadToGroupLocalized("bombHit", "GameplayFeedback/GameplayFeedback_45");
		// Only this level adds a second clip to bombSpawn; the other levels load
		// GameplayFeedback_47 alone.
		sounds
			.CreateGroup("bombSpawn", 30, "vo")
			.LoadToGroupLocalized("bombSpawn", "GameplayFeedback/GameplayFeedback_47")
			.LoadToGroupLocalized("bombSpawn", "GameplayFeedback/GameplayFeedback_49");
	}

	protected override void AddWaves(){
		var waveSystem = systems.Get<SpawnWaveSystem>();

		waveSystem.AddWave<ScatterWave>(4); //scatter
		waveSystem.AddWave<HorizontalWave>(1); //horizontal
	}

	protected override void AfterSystemsInitialized(){
		
		var iGameTrackingSystem = systems.Get<SessionTrackingSystem>();
		iGameTrackingSystem.StartSession("Level2-5");
		iGameTrackingSystem.AddRatingCriteria( new  PlayCountAtLeast ( 1 ) );
		// The thresholds are 30 and 50, against 20 and 45 in Level15 and 35 and 50 in Level35.
		iGameTrackingSystem.AddRatingCriteria( new  ScoreAtLeast ( 30 , null , false) );
		iGameTrackingSystem.AddRatingCriteria( new  ScoreAtLeast ( 50 , null , false) );
		iGameTrackingSystem.session.characterPlayedAs = characterUI.characterName;

		base.AfterSystemsInitialized();
	}
}
