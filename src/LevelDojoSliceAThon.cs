/*
 * Configures a dojo slice-a-thon built on the swipe level. Awake flags the global DojoSystem as a
 * dojo before the base Awake runs. AddSystems swaps the timed end for RampUpSliceAThonSystem and
 * EndSliceAThonSystem, which take the item arrays and miss UI assigned on this component. Its
 * sounds add two miss lines, and the session is rated on play count alone.
 */
using UnityEngine;
using Bombe;

public class LevelDojoSliceAThon : SwipeLevelSystems
{
	/// <summary>
	/// These public fields are read only in AddSystems, where they are passed to the two
	/// slice-a-thon systems, so they must be assigned before that runs.
	/// </summary>
	public ItemRecord[] aoeSliceables;
	public ItemRecord[] juggleItems;
	public ItemRecord[] burstItems;
	public MissUI missedItemUI;

	protected override void Awake(){
		_levelTrackingName = "SliceAThon";
		GlobalSystems.Get<DojoSystem>().isDojo._ = true;

		base.Awake();
	}

	protected override void SetupSounds(){
		base.SetupSounds();
		
		sounds.LoadLocalized("Sliceathon/SliceathonGameplay_1", "intro", null).SetPriority(100); 
		sounds.LoadLocalized("Sliceathon/SliceathonTutorial_SF_4", "intro1", null).SetPriority(100); 
		sounds.LoadLocalized("Sliceathon/SliceathonGameplay_12", "miss1", null).SetPriority(100); 
		sounds.LoadLocalized("Sliceathon/SliceathonGameplay_13", "miss2", null).SetPriority(100); 
		sounds.LoadLocalized("Sliceathon/SliceathonGameplay_14", "exit_level").SetPriority(200); 
		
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

	protected override void AddSystems(){
		base.AddSystems();
		// Removed right after base.AddSystems adds the systems, which is why
		// AfterSystemsInitialized below sets no round time.
		systems.Remove<EndTimedGameSystem>();
		// startingSwipeables comes from the base class and is passed along with the three arrays
		// above.
		systems.Add(new RampUpSliceAThonSystem(startingSwipeables, aoeSliceables, juggleItems, burstItems));
		systems.Add(new EndSliceAThonSystem(missedItemUI)); //end time not together with miss count
	}

	protected override void AddWaves(){
		var waveSystem = systems.Get<SpawnWaveSystem>();

		waveSystem.AddWave<ScatterWave>(4); //scatter
		waveSystem.AddWave<HorizontalWave>(1); //horizontal
	}

	protected override void AfterSystemsInitialized(){
		var iGameTrackingSystem = systems.Get<SessionTrackingSystem>();
		iGameTrackingSystem.StartSession("DojoSliceAThon");
		// All three criteria are PlayCountAtLeast(1), so none of them depends on score.
		iGameTrackingSystem.AddRatingCriteria( new  PlayCountAtLeast ( 1 ) );
		iGameTrackingSystem.AddRatingCriteria( new  PlayCountAtLeast ( 1 ) );
		iGameTrackingSystem.AddRatingCriteria( new  PlayCountAtLeast ( 1 ) );
		iGameTrackingSystem.session.characterPlayedAs = characterUI.characterName;
		base.AfterSystemsInitialized();
	}
}
