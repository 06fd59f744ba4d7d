/*
 * Configures a swipe level built around kraang orbs. It adds Level32System, loads single clips
 * including the rocksteady prompt and appears lines, and builds kraang orb, crate, mutagen, mouser
 * and bomb groups. It queues KraangOrbWave before the shared waves. AfterSystemsInitialized starts
 * a session with thresholds of 45 and 70, records the character, then calls its base.
 */
using UnityEngine;
using Bombe;
using LANNEVAN.Sound;

public class Level32 : SwipeLevelSystems
{
	protected override void Awake()
	{
		// The tracking name is set before base.Awake, as in the other levels.
		_levelTrackingName = "Level3-2";
		base.Awake();
	}
	
	#region Implementation
	
	protected override void AddSystems()
	{
		base.AddSystems();
		systems.Add<Level32System>();
	}
	protected override void SetupSounds()
	{
		//call main method before add/overwrite stuff, eg. the tutorial levels
		base.SetupSounds();
		
		sounds.LoadLocalized("Level3-2Gameplay/Level3-2Gameplay_1", "intro").SetPriority(100);
		// Level32System plays gameplay_humorous only for a kraang orb swiped after half the round,
		// and plays end_approaching from Step.
		sounds.LoadLocalized("Level3-2Gameplay/Level3-2Gameplay_7", "gameplay_humorous").SetPriority(100);
		// The rocksteady prompt and appears clips share priority 100 with the other single clips,
		// below exit_level at 200.
		sounds.LoadLocalized("Level3-2Gameplay/Level3-2Gameplay_8", "gameplay_rocksteady_prompt").SetPriority(100);
		sounds.LoadLocalized("Level3-2Gameplay/Level3-2Gameplay_9", "gameplay_rocksteady_appears").SetPriority(100);
		sounds.LoadLocalized("Level3-2Gameplay/Level3-2Gameplay_13", "end_approaching").SetPriority(100);
		sounds.LoadLocalized("Level3-2Gameplay/Level3-2Gameplay_14", "exit_level").SetPriority(200);
		
		// kraangOrbSpawn holds three clips, and kraangOrbHit holds two.
		sounds.CreateGroup("kraangOrbSpawn", 20, "vo")
            .LoadToGroupLocalized("kraangOrbSpawn", "Level3-2Gameplay/Level3-2Gameplay_2")
            .LoadToGroupLocalized("kraangOrbSpawn", "Level3-2Gameplay/Level3-2Gameplay_3")
            .LoadToGroupLocalized("kraangOrbSpawn", "Level3-2Gameplay/Level3-2Gameplay_4");
		
		sounds.CreateGroup("kraangOrbHit", 20, "vo")
            .LoadToGroupLocalized("kraangOrbHit", "Level3-2Gameplay/Level3-2Gameplay_10")
            .LoadToGroupLocalized("kraangOrbHit", "Level3-2Gameplay/Level3-2Gameplay_11");
		
		// kraangOrbMiss reuses Level3-2Gameplay_3, which is also one of the kraangOrbSpawn clips.
		sounds.CreateGroup("kraangOrbMiss", 20, "vo")
            .LoadToGroupLocalized("kraangOrbMiss", "Level3-2Gameplay/Level3-2Gameplay_3");

		// crateSpawn and mutagenSpawn hold one clip each here, where Level31 gives each of them
		// two.
		sounds.CreateGroup("crateSpawn", 20, "vo")
			.LoadToGroupLocalized("crateSpawn", "Level3-2Gameplay/Level3-2Gameplay_5");
		
		sounds.CreateGroup("mutagenSpawn", 20, "vo")
			.LoadToGroupLocalized("mutagenSpawn", "Level3-2Gameplay/Level3-2Gameplay_6");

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

        // The bomb groups pass 30, the same as in the other levels.
        sounds.CreateGroup("bombSpawn", 30, "vo")
            .LoadToGroupLocalized("bombSpawn", "GameplayFeedback/GameplayFeedback_47")
            ;

    }

	protected override void AfterSystemsInitialized()
	{
		var sessionTracking = systems.Get<SessionTrackingSystem>(true);
		sessionTracking.StartSession("Level3-2");
		sessionTracking.AddRatingCriteria(new PlayCountAtLeast(1));
		// Thresholds of 45 and 70 are the highest among these levels.
		sessionTracking.AddRatingCriteria(new ScoreAtLeast(45));
		sessionTracking.AddRatingCriteria(new ScoreAtLeast(70));
		sessionTracking.session.characterPlayedAs = this.characterUI.characterName;
		
		base.AfterSystemsInitialized();
	}
	
	protected override void AddWaves()
    {
		var spawnWaveSystem = systems.Get<SpawnWaveSystem>(true);

		// KraangOrbWave goes first, ahead of the scatter and horizontal waves shared with the
		// other levels.
		spawnWaveSystem.AddWave<KraangOrbWave>(3);
		spawnWaveSystem.AddWave<ScatterWave>(4);
        spawnWaveSystem.AddWave<HorizontalWave>(1);
	}
	#endregion
}
