/*
 * Configures one swipe level by overriding the base level's setup hooks. It names the level for
 * tracking, adds Level21System next to the base systems, and loads the localized voice clips and
 * clip groups under keys. It also queues two spawn waves and opens a tracking session with rating
 * criteria. Awake, AddSystems and SetupSounds call their base version before adding their own
 * steps. AfterSystemsInitialized calls its base version last.
 */
using UnityEngine;
using Bombe;
using LANNEVAN.Sound;
public class Level21 : SwipeLevelSystems
{
	protected override void Awake()
	{
		// The name is set before base.Awake, so it is already in place when the base setup runs.
		_levelTrackingName = "Level2-1";
		base.Awake();
	}
	
	#region Implementation
	
	protected override void AddSystems()
	{
		base.AddSystems();
		// Level21System plays "gameplay_humorous" and "end_approaching" by key, so the keys loaded
		// in SetupSounds must keep those exact names.
		systems.Add<Level21System>();
	}
	protected override void SetupSounds()
	{
		//call main method before add/overwrite stuff, eg. the tutorial levels
		base.SetupSounds();
		
		// Each single clip is keyed by the second argument. Priorities here run from 100 to 200:
		// intro and exit_level are highest at 200, end_approaching is 150 and gameplay_humorous is
		// 110.
		sounds.LoadLocalized("Level2-1Gameplay/Level2-1Gameplay_1", "intro").SetPriority(200);
		sounds.LoadLocalized("Level2-1Gameplay/Level2-1Gameplay_4", "gameplay_beebop_prompt").SetPriority(100);
		sounds.LoadLocalized("Level2-1Gameplay/Level2-1Gameplay_5", "gameplay_beebop_appears").SetPriority(100);
		sounds.LoadLocalized("Level2-1Gameplay/Level2-1Gameplay_6", "gameplay_humorous").SetPriority(110);
		sounds.LoadLocalized("Level2-1Gameplay/Level2-1Gameplay_8", "end_approaching").SetPriority(150);
		sounds.LoadLocalized("Level2-1Gameplay/Level2-1Gameplay_9", "exit_level").SetPriority(200);
		
		// A group gathers one or more clips under one key on the vo channel. waterBalloonSpawn
		// holds two clips, and the later groups hold one to four.
		sounds.CreateGroup("waterBalloonSpawn", 20, "vo")
			.LoadToGroupLocalized("waterBalloonSpawn", "Level2-1Gameplay/Level2-1Gameplay_2")
			.LoadToGroupLocalized("waterBalloonSpawn", "Level2-1Gameplay/Level2-1Gameplay_3");
		
		sounds.CreateGroup("waterBalloonHit", 20, "vo")
			.LoadToGroupLocalized("waterBalloonHit", "Level2-1Gameplay/Level2-1Gameplay_7");
		
		sounds.CreateGroup("mouserHit", 20, "vo")
			.LoadToGroupLocalized("mouserHit", "GameplayFeedback/GameplayFeedback_25")
			.LoadToGroupLocalized("mouserHit", "GameplayFeedback/GameplayFeedback_26")
			.LoadToGroupLocalized("mouserHit", "GameplayFeedback/GameplayFeedback_27");
		
		sounds.CreateGroup("mouserMiss", 20, "vo")
			.LoadToGroupLocalized("mouserMiss", "GameplayFeedback/GameplayFeedback_28")
			.LoadToGroupLocalized("mouserMiss", "GameplayFeedback/GameplayFeedback_29");
		
		// The bomb groups pass 30, where the other groups in this method pass 20.
		sounds.CreateGroup("bombHit", 30, "vo")
			.LoadToGroupLocalized("bombHit", "GameplayFeedback/GameplayFeedback_42")
			.LoadToGroupLocalized("bombHit", "GameplayFeedback/GameplayFeedback_43")
			.LoadToGroupLocalized("bombHit", "GameplayFeedback/GameplayFeedback_44")
			.LoadToGroupLocalized("bombHit", "GameplayFeedback/GameplayFeedback_45");

		sounds.CreateGroup("bombSpawn", 30, "vo")
			.LoadToGroupLocalized("bombSpawn", "GameplayFeedback/GameplayFeedback_47");
	}

	protected override void AddWaves()
	{
		var spawnWaveSystem = systems.Get<SpawnWaveSystem>(true);
		
		spawnWaveSystem.AddWave<ScatterWave>(4);
		spawnWaveSystem.AddWave<HorizontalWave>(1);
	}
	
	protected override void AfterSystemsInitialized()
	{
		var sessionTracking = systems.Get<SessionTrackingSystem>(true);
		sessionTracking.StartSession("Level2-1");
		// Three criteria are added in rising order: at least one play, a score of at least 35,
		// then a score of at least 50.
		sessionTracking.AddRatingCriteria(new PlayCountAtLeast(1));
		sessionTracking.AddRatingCriteria(new ScoreAtLeast(35));
		sessionTracking.AddRatingCriteria(new ScoreAtLeast(50));
		sessionTracking.session.characterPlayedAs = this.characterUI.characterName;
		
		// The base call comes last, after the session has been started and the character name has
		// been written to it.
		base.AfterSystemsInitialized();
	}
	#endregion
}
