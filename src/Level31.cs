/*
 * Configures a swipe level with crate, mutagen and kraang droid voice groups. It adds
 * Level31System and reuses the mouser and bomb feedback groups and the two waves of Level21. The
 * base hooks run first in Awake, AddSystems and SetupSounds. AfterSystemsInitialized starts the
 * session, adds criteria with score thresholds of 40 and 65, records the character and then calls
 * its base.
 */
using UnityEngine;
using Bombe;
using LANNEVAN.Sound;


public class Level31 : SwipeLevelSystems
{
	protected override void Awake()
	{
		// The tracking name is set before base.Awake, so the base setup sees it.
		_levelTrackingName = "Level3-1";
		base.Awake();
	}
	
	#region Implementation
	
	protected override void AddSystems()
	{
		base.AddSystems();
		systems.Add<Level31System>();
	}
	protected override void SetupSounds()
	{
		//call main method before add/overwrite stuff, eg. the tutorial levels
		base.SetupSounds();
		
		// Level31System plays gameplay_humorous and end_approaching by these keys, so the names
		// must match.
		sounds.LoadLocalized("Level3-1Gameplay/Level3-1Gameplay_1", "intro").SetPriority(100);
		sounds.LoadLocalized("Level3-1Gameplay/Level3-1Gameplay_12", "gameplay_humorous").SetPriority(100);
		sounds.LoadLocalized("Level3-1Gameplay/Level3-1Gameplay_13", "end_approaching").SetPriority(100);

        // The crate, mutagen and kraang droid groups are specific to this level. The mouser and
        // bomb groups further down repeat the clips used in Level21.
        sounds.CreateGroup("crateHit", 20, "vo")
			.LoadToGroupLocalized("crateHit", "Level3-1Gameplay/Level3-1Gameplay_2");
		
		sounds.CreateGroup("crateSpawn", 20, "vo")
			.LoadToGroupLocalized("crateSpawn", "Level3-1Gameplay/Level3-1Gameplay_3")
			.LoadToGroupLocalized("crateSpawn", "Level3-1Gameplay/Level3-1Gameplay_4");
		
		// Like crateSpawn, mutagenSpawn holds two clips, while kraangDroidSpawn and crateHit hold
		// one each.
		sounds.CreateGroup("mutagenSpawn", 20, "vo")
			.LoadToGroupLocalized("mutagenSpawn", "Level3-1Gameplay/Level3-1Gameplay_5")
			.LoadToGroupLocalized("mutagenSpawn", "Level3-1Gameplay/Level3-1Gameplay_6");

        sounds.CreateGroup("kraangDroidSpawn", 20, "vo")
            .LoadToGroupLocalized("kraangDroidSpawn", "Level3-1Gameplay/Level3-1Gameplay_7");

        // exit_level is loaded after the groups here but still gets priority 200, above the 100
        // given to the other single clips.
        sounds.LoadLocalized("Level3-1Gameplay/Level3-1Gameplay_14", "exit_level").SetPriority(200);

        // mouser feedback voiceover.
        sounds.CreateGroup("mouserHit", 20, "vo")
            .LoadToGroupLocalized("mouserHit", "GameplayFeedback/GameplayFeedback_25")
            .LoadToGroupLocalized("mouserHit", "GameplayFeedback/GameplayFeedback_26")
            .LoadToGroupLocalized("mouserHit", "GameplayFeedback/GameplayFeedback_27");

        sounds.CreateGroup("mouserMiss", 20, "vo")
            .LoadToGroupLocalized("mouserMiss", "GameplayFeedback/GameplayFeedback_28")
            .LoadToGroupLocalized("mouserMiss", "GameplayFeedback/GameplayFeedback_29");

        // As in the other levels, the bomb groups pass 30 while the mouser groups pass 20.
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

		// The same two waves with the same arguments as Level21 are queued here.
		spawnWaveSystem.AddWave<ScatterWave>(4);
		spawnWaveSystem.AddWave<HorizontalWave>(1);
	}
	
	protected override void AfterSystemsInitialized()
	{
		var sessionTracking = systems.Get<SessionTrackingSystem>(true);
		sessionTracking.StartSession("Level3-1");
		sessionTracking.AddRatingCriteria(new PlayCountAtLeast(1));
		// The score thresholds rise to 40 and 65 for this level, above the 35 and 50 of Level2-1.
		sessionTracking.AddRatingCriteria(new ScoreAtLeast(40));
		sessionTracking.AddRatingCriteria(new ScoreAtLeast(65));
		sessionTracking.session.characterPlayedAs = this.characterUI.characterName;
		
		base.AfterSystemsInitialized();
	}
	#endregion
}
