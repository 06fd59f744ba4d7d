/*
 * Sets up the Level3-5 boss level in the same shape as Level15 and Level25. It creates the "vo"
 * channel before the base sounds, loads single lines and voice groups, queues the scatter and
 * horizontal waves and starts a Level3-5 session. It differs in having three spawn-item lines with
 * distinct priorities, a three-clip bossHit group and a giantPizzaShakeJuggle group. It also has
 * the highest entry threshold of the boss levels at 35, with 50 for the top criterion.
 */
using UnityEngine;
using Bombe;

public class Level35 : BossLevelSystems {
	
	protected override void SetupSounds(){
		sounds.CreateChannel("vo", 1, true, false);//need when using channels
        base.SetupSounds();

		//single
		sounds.LoadLocalized("Level3-5Gameplay/Level3-5Gameplay_1", "intro", null).SetPriority(100); //channel default
        sounds.LoadLocalized("Level3-5Gameplay/Level3-5Gameplay_22", "exit_level").SetPriority(200); //channel default
		// Priorities 150, 151 and 152 give the three spawn lines distinct values, where Level15
		// and Level25 leave theirs tied at 150.
		sounds.LoadLocalized("Level3-5Gameplay/Level3-5Gameplay_7", "spawnItem1", null).SetPriority(150); 
		sounds.LoadLocalized("Level3-5Gameplay/Level3-5Gameplay_21", "spawnItem2", null).SetPriority(151); 
		sounds.LoadLocalized("Level3-5Gameplay/Level3-5Gameplay_16", "spawnItem3", null).SetPriority(152); 
		// bossVulnerable1 at 175 and bossSliceTimeout at 174 stay above every spawn line,
		// including spawnItem3 at 152.
		sounds.LoadLocalized("Level3-5Gameplay/Level3-5Gameplay_15", "bossVulnerable1", null).SetPriority(175); 
		sounds.LoadLocalized("Level3-5Gameplay/Level3-5Gameplay_23", "bossSliceTimeout", null).SetPriority(174); 
		
		//groups
		sounds
			.CreateGroup("bossHit", 31, "vo")
			.LoadToGroupLocalized("bossHit", "Level3-5Gameplay/Level3-5Gameplay_2")
			.LoadToGroupLocalized("bossHit", "Level3-5Gameplay/Level3-5Gameplay_3")
			.LoadToGroupLocalized("bossHit", "Level3-5Gameplay/Level3-5Gameplay_6");
		// Like sprayCheeseJuggle in Level25, this level-specific group uses value 20 on "vo".
		sounds
			.CreateGroup("giantPizzaShakeJuggle", 20, "vo")
			.LoadToGroupLocalized("giantPizzaShakeJuggle", "Level3-5Gameplay/Level3-5Gameplay_13")
			.LoadToGroupLocalized("giantPizzaShakeJuggle", "Level3-5Gameplay/Level3-5Gameplay_14");
		// incomingHit keeps value 25, between the groups at 20 and bombHit at 30.
		sounds
			.CreateGroup("incomingHit", 25,"vo")
			.LoadToGroupLocalized("incomingHit", "Level3-5Gameplay/Level3-5Gameplay_11")
			.LoadToGroupLocalized("incomingHit", "Level3-5Gameplay/Level3-5Gameplay_12");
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
		iGameTrackingSystem.StartSession("Level3-5");
		iGameTrackingSystem.AddRatingCriteria( new  PlayCountAtLeast ( 1 ) );
		// Each ScoreAtLeast passes null and false as its other arguments, as in the other levels.
		iGameTrackingSystem.AddRatingCriteria( new  ScoreAtLeast ( 35, null , false) );
		iGameTrackingSystem.AddRatingCriteria( new  ScoreAtLeast ( 50, null , false) );
		iGameTrackingSystem.session.characterPlayedAs = characterUI.characterName;

		base.AfterSystemsInitialized();
	}
}
