/*
 * Configures a swipe level much like Level21. It differs in using LevelGenericSystem instead of a
 * level-specific system, in its footbot voice groups and in queuing three waves, starting with a
 * juggle wave. The hooks call their base version first, except AfterSystemsInitialized, which
 * starts the tracking session, adds rating criteria and records the character before calling its
 * base.
 */
using UnityEngine;
using Bombe;
using LANNEVAN.Sound;
public class Level22 : SwipeLevelSystems
{
	protected override void Awake()
	{
		// The tracking name is set before base.Awake runs, as in the other levels.
		_levelTrackingName = "Level2-2";
		base.Awake();
	}
	
	#region Implementation
	
	protected override void AddSystems()
	{
		base.AddSystems();
		// This is the only level among these that adds LevelGenericSystem rather than a system of
		// its own.
		systems.Add<LevelGenericSystem>();
	}
	protected override void SetupSounds()
	{
		//call main method before add/overwrite stuff, eg. the tutorial levels
		base.SetupSounds();
		
		// intro, gameplay_humorous and end_approaching all get priority 100, and exit_level gets
		// 200.
		sounds.LoadLocalized("Level2-2Gameplay/Level2-2Gameplay_165", "intro").SetPriority(100);
		sounds.LoadLocalized("Level2-2Gameplay/Level2-2Gameplay_172", "gameplay_humorous").SetPriority(100);
		sounds.LoadLocalized("Level2-2Gameplay/Level2-2Gameplay_173", "end_approaching").SetPriority(100);
		sounds.LoadLocalized("Level2-2Gameplay/Level2-2Gameplay_174", "exit_level").SetPriority(200);
		
		sounds.CreateGroup("mouserHit", 20, "vo")
			.LoadToGroupLocalized("mouserHit", "GameplayFeedback/GameplayFeedback_25")
			.LoadToGroupLocalized("mouserHit", "GameplayFeedback/GameplayFeedback_26")
			.LoadToGroupLocalized("mouserHit", "GameplayFeedback/GameplayFeedback_27");
		
		sounds.CreateGroup("mouserMiss", 20, "vo")
			.LoadToGroupLocalized("mouserMiss", "GameplayFeedback/GameplayFeedback_28")
			.LoadToGroupLocalized("mouserMiss", "GameplayFeedback/GameplayFeedback_29");

		sounds.CreateGroup("footbotJuggle", 20, "vo")
			.LoadToGroupLocalized("footbotJuggle", "Level2-2Gameplay/Level2-2Gameplay_168")
			.LoadToGroupLocalized("footbotJuggle", "Level2-2Gameplay/Level2-2Gameplay_169");
		// footbotHit reuses the two Level2-2Tutorial clips that Level22Tutorial also loads as
		// tutorial_encourage1 and tutorial_encourage2, plus one gameplay clip.
		sounds.CreateGroup("footbotHit", 20, "vo")
            .LoadToGroupLocalized("footbotHit", "Level2-2Tutorial/Level2-2Tutorial_163")  
            .LoadToGroupLocalized("footbotHit", "Level2-2Tutorial/Level2-2Tutorial_164")
			.LoadToGroupLocalized("footbotHit", "Level2-2Gameplay/Level2-2Gameplay_171");

	    sounds.CreateGroup("footbotMiss", 20, "vo")
		    .LoadToGroupLocalized("footbotMiss", "Level2-2Gameplay/Level2-2Gameplay_170");
    }

	protected override void AfterSystemsInitialized()
	{
		var sessionTracking = systems.Get<SessionTrackingSystem>(true);
		sessionTracking.StartSession("Level2-2");
		sessionTracking.AddRatingCriteria(new PlayCountAtLeast(1));
		sessionTracking.AddRatingCriteria(new ScoreAtLeast(35));
		// The top criterion here is a score of at least 50, with 35 as the lower one, the same as
		// Level21.
		sessionTracking.AddRatingCriteria(new ScoreAtLeast(50));
		sessionTracking.session.characterPlayedAs = this.characterUI.characterName;
		
		base.AfterSystemsInitialized();
	}

	protected override void AddWaves()
    {
		var spawnWaveSystem = systems.Get<SpawnWaveSystem>(true);
		
		// JuggleWave is queued ahead of the scatter and horizontal waves used by the other levels.
		spawnWaveSystem.AddWave<JuggleWave>(5);
		spawnWaveSystem.AddWave<ScatterWave>(4);
		spawnWaveSystem.AddWave<HorizontalWave>(2);
	}
	#endregion
}
