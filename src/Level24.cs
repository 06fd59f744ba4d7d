/*
 * Configures a swipe level built around pizza shake items. It adds Level24System, loads intro,
 * shake-intro, humorous, end and exit clips plus pizza shake, footbot and mouser groups, and
 * queues three waves led by PizzaShakeWave. Setup runs through the base hooks in the same order as
 * the other levels. AfterSystemsInitialized starts the session, adds criteria with a top score of
 * 60, and then calls its base.
 */
using UnityEngine;
using Bombe;
using LANNEVAN.Sound;
public class Level24 : SwipeLevelSystems
{
	protected override void Awake()
	{
		// The tracking name is set before base.Awake, so the base setup already sees the Level2-4
		// name.
		_levelTrackingName = "Level2-4";
		base.Awake();
	}
	
	#region Implementation
	
	protected override void AddSystems()
	{
		base.AddSystems();
		systems.Add<Level24System>();
	}
	
	protected override void SetupSounds()
	{
		//call main method before add/overwrite stuff, eg. the tutorial levels
		base.SetupSounds();
		
		sounds.LoadLocalized("Level2-4Gameplay/Level2-4Gameplay_12", "intro").SetPriority(100);
		// Level24System fetches these two keys with GetSound and plays them back to back the first
		// time a pizzaShake item spawns, so both keys must keep these names.
		sounds.LoadLocalized("Level2-4Gameplay/Level2-4Gameplay_5", "gameplay_shakeintro").SetPriority(100);
		sounds.LoadLocalized("Level2-4Gameplay/Level2-4Gameplay_4", "gameplay_shakeintro2").SetPriority(100);
        // Level24System plays gameplay_humorous past half the round and end_approaching near three
        // quarters of it.
        sounds.LoadLocalized("Level2-4Gameplay/Level2-4Gameplay_3", "gameplay_humorous").SetPriority(100);
        sounds.LoadLocalized("Level2-4Gameplay/Level2-4Gameplay_2", "end_approaching").SetPriority(100);
		sounds.LoadLocalized("Level2-4Gameplay/Level2-4Gameplay_1", "exit_level").SetPriority(200);
		
		// pizzaShakeSpawn holds three clips, while the pizzaShake miss and juggle groups hold one
		// clip each.
		sounds.CreateGroup("pizzaShakeSpawn", 20, "vo")
			.LoadToGroupLocalized("pizzaShakeSpawn", "Level2-4Gameplay/Level2-4Gameplay_11")
			.LoadToGroupLocalized("pizzaShakeSpawn", "Level2-4Gameplay/Level2-4Gameplay_9")
			.LoadToGroupLocalized("pizzaShakeSpawn", "Level2-4Gameplay/Level2-4Gameplay_8");
		
		sounds.CreateGroup("pizzaShakeMiss", 20, "vo")
			.LoadToGroupLocalized("pizzaShakeMiss", "Level2-4Gameplay/Level2-4Gameplay_7");
		
		sounds.CreateGroup("pizzaShakeJuggle", 20, "vo")
			.LoadToGroupLocalized("pizzaShakeJuggle", "Level2-4Gameplay/Level2-4Gameplay_6");
		
		// footbotMiss uses a Level2-4 clip here. The footbotJuggle and footbotHit groups below
		// reuse the same Level2-2 clips that Level22 loads.
		sounds.CreateGroup("footbotMiss", 20, "vo")
			.LoadToGroupLocalized("footbotMiss", "Level2-4Gameplay/Level2-4Gameplay_10");
		
		// mouser feedback voiceover.
		sounds.CreateGroup("mouserHit", 20, "vo")
			.LoadToGroupLocalized("mouserHit", "GameplayFeedback/GameplayFeedback_25")
			.LoadToGroupLocalized("mouserHit", "GameplayFeedback/GameplayFeedback_26")
			.LoadToGroupLocalized("mouserHit", "GameplayFeedback/GameplayFeedback_27");
		
		sounds.CreateGroup("mouserMiss", 20, "vo")
			.LoadToGroupLocalized("mouserMiss", "GameplayFeedback/GameplayFeedback_28")
			.LoadToGroupLocalized("mouserMiss", "GameplayFeedback/GameplayFeedback_29");

		// footbot no pause feedback voiceover.
		sounds.CreateGroup("footbotJuggle", 20, "vo")
			.LoadToGroupLocalized("footbotJuggle", "Level2-2Gameplay/Level2-2Gameplay_168")
			.LoadToGroupLocalized("footbotJuggle", "Level2-2Gameplay/Level2-2Gameplay_169");
		
		// footbot feedback voiceover.
		sounds.CreateGroup("footbotHit", 20, "vo")
			.LoadToGroupLocalized("footbotHit", "Level2-2Tutorial/Level2-2Tutorial_163")
            .LoadToGroupLocalized("footbotHit", "Level2-2Tutorial/Level2-2Tutorial_164")
            .LoadToGroupLocalized("footbotHit", "Level2-2Gameplay/Level2-2Gameplay_171");
	}

	protected override void AfterSystemsInitialized()
	{
		var sessionTracking = systems.Get<SessionTrackingSystem>(true);
		sessionTracking.StartSession("Level2-4");
		sessionTracking.AddRatingCriteria(new PlayCountAtLeast(1));
		sessionTracking.AddRatingCriteria(new ScoreAtLeast(35));
		// The top score criterion is 60 here, against 50 in Level21 and Level22; the lower
		// criteria are unchanged.
		sessionTracking.AddRatingCriteria(new ScoreAtLeast(60));
		sessionTracking.session.characterPlayedAs = characterUI.characterName;
		
		base.AfterSystemsInitialized();
	}
	
	protected override void AddWaves()
	{
		var spawnWaveSystem = systems.Get<SpawnWaveSystem>(true);
		
		// PizzaShakeWave takes the first slot that Level22 gives to JuggleWave. The scatter and
		// horizontal waves follow with the same arguments as in Level22.
		spawnWaveSystem.AddWave<PizzaShakeWave>(5);
		spawnWaveSystem.AddWave<ScatterWave>(4);
		spawnWaveSystem.AddWave<HorizontalWave>(2);
	}
	#endregion
}
