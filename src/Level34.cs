/*
 * Configures a swipe level built around power cells. It adds Level34System, loads intro, humorous,
 * end and exit clips, and builds power cell, kraang hit, mouser and bomb voice groups on the vo
 * channel. The base hooks run first in Awake, AddSystems and SetupSounds. AfterSystemsInitialized
 * starts a session with thresholds of 45 and 60, records the character and then calls its base.
 * Only the two shared waves are queued.
 */
using UnityEngine;
using Bombe;
using LANNEVAN.Sound;
public class Level34 : SwipeLevelSystems
{
	protected override void Awake()
	{
		// The tracking name is set before base.Awake, so the base setup sees it.
		_levelTrackingName = "Level3-4";
		base.Awake();
	}
	
	#region Implementation
	
	protected override void AddSystems()
	{
		base.AddSystems();
		// Level34System is added after the base systems, as each level here except Level22 adds
		// its own system.
		systems.Add<Level34System>();
	}
	protected override void SetupSounds()
	{
		//call main method before add/overwrite stuff, eg. the tutorial levels
		base.SetupSounds();
		
		// The intro, gameplay_humorous and end_approaching clips all get priority 100.
		sounds.LoadLocalized("Level3-4Gameplay/Level3-4Gameplay_16", "intro").SetPriority(100);
		sounds.LoadLocalized("Level3-4Gameplay/Level3-4Gameplay_6", "gameplay_humorous").SetPriority(100);
		sounds.LoadLocalized("Level3-4Gameplay/Level3-4Gameplay_2", "end_approaching").SetPriority(100);
		
        // powercell spawn,hit,miss
        sounds.CreateGroup("powerCellSpawn", 30, "vo")
            .LoadToGroupLocalized("powerCellSpawn", "Level3-4Gameplay/Level3-4Gameplay_13")
            .LoadToGroupLocalized("powerCellSpawn", "Level3-4Gameplay/Level3-4Gameplay_12");

        // The power cell groups pass 30, as the bomb groups do, where the mouser groups pass 20.
        sounds.CreateGroup("powerCellHit", 30, "vo")
            .LoadToGroupLocalized("powerCellHit", "Level3-4Gameplay/Level3-4Gameplay_11")
            .LoadToGroupLocalized("powerCellHit", "Level3-4Gameplay/Level3-4Gameplay_10")
            .LoadToGroupLocalized("powerCellHit", "Level3-4Gameplay/Level3-4Gameplay_15");

        sounds.CreateGroup("powerCellMiss", 30, "vo")
            .LoadToGroupLocalized("powerCellMiss", "Level3-4Gameplay/Level3-4Gameplay_7")
            .LoadToGroupLocalized("powerCellMiss", "Level3-4Gameplay/Level3-4Gameplay_9");

        // hit kraang
        sounds.CreateGroup("kraangHit", 40, "vo")
            .LoadToGroupLocalized("kraangHit", "Level3-4Gameplay/Level3-4Gameplay_8");

        // The kraangHit group above passes 40, the highest value any group in these levels uses.
        // exit_level keeps priority 200, over the 100 of the other single clips.
        sounds.LoadLocalized("Level3-4Gameplay/Level3-4Gameplay_1", "exit_level").SetPriority(200);

        // mouser feedback voiceover.
        sounds.CreateGroup("mouserHit", 20, "vo")
            .LoadToGroupLocalized("mouserHit", "GameplayFeedback/GameplayFeedback_25")
            .LoadToGroupLocalized("mouserHit", "GameplayFeedback/GameplayFeedback_26")
            .LoadToGroupLocalized("mouserHit", "GameplayFeedback/GameplayFeedback_27");

        sounds.CreateGroup("mouserMiss", 20, "vo")
            .LoadToGroupLocalized("mouserMiss", "GameplayFeedback/GameplayFeedback_28")
            .LoadToGroupLocalized("mouserMiss", "GameplayFeedback/GameplayFeedback_29");

        sounds.CreateGroup("bombHit", 30, "vo")
            .LoadToGroupLocalized("bombHit", "GameplayFeedback/GameplayFeedback_42")
            .LoadToGroupLocalized("bombHit", "GameplayFeedback/GameplayFeedback_43")
            .LoadToGroupLocalized("bombHit", "GameplayFeedback/GameplayFeedback_44")
            .LoadToGroupLocalized("bombHit", "GameplayFeedback/GameplayFeedback_45");

        sounds.CreateGroup("bombSpawn", 30, "vo")
            .LoadToGroupLocalized("bombSpawn", "GameplayFeedback/GameplayFeedback_47");
    }
	
	protected override void AfterSystemsInitialized()
	{
		var sessionTracking = systems.Get<SessionTrackingSystem>(true);
		sessionTracking.StartSession("Level3-4");
		sessionTracking.AddRatingCriteria(new PlayCountAtLeast(1));
		// The thresholds are 45 and 60, matching Level3-2 on the lower one and Level2-4 on the
		// upper one.
		sessionTracking.AddRatingCriteria(new ScoreAtLeast(45));
		sessionTracking.AddRatingCriteria(new ScoreAtLeast(60));
		sessionTracking.session.characterPlayedAs = this.characterUI.characterName;
		
		base.AfterSystemsInitialized();
	}
	
	protected override void AddWaves()
	{
		var spawnWaveSystem = systems.Get<SpawnWaveSystem>(true);
		
		// Only the two shared waves are queued, with the same arguments as Level21 and Level31.
		spawnWaveSystem.AddWave<ScatterWave>(4);
		spawnWaveSystem.AddWave<HorizontalWave>(1);
	}
	#endregion
}
