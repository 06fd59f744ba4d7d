/*
 * Sets up the stash screen scene: it registers the systems the scene runs, loads its voice clips
 * into a "vo" channel, and opens a tracking session once the systems are ready.
 */
using UnityEngine;

public class StashScene : LevelSystems
{	
	public TextAsset playbackFile;

	protected override void AddSystems()
	{
		base.AddSystems();
		systems.Add<StashSceneSystem>();
		systems.Add<CanvasTutorialHandSystem>();

		// Playback input is added only outside record mode, and a missing playback file passes
		// null bytes. StashSceneSystem looks this system up in Initialize and toggles it during
		// the tutorial.
		if(!recordMode)
		{
			systems.Add(new PlaybackInputSystem(playbackFile != null ? playbackFile.bytes : null));
		}
		systems.Add<ProcessInputSystem>();
		systems.Add<SessionTrackingSystem>();
	}

	protected override void SetupSounds()
	{
		base.SetupSounds ();

		sounds.CreateChannel("vo", 1, true);

		// These keys are the names StashSceneSystem passes to GetSound, and every clip here gets
		// priority 100.
		sounds.LoadLocalized("StashScreen/NinjaStash_001", "tutorial_intro1").SetPriority(100);
		sounds.LoadLocalized("StashScreen/NinjaStash_002", "tutorial_intro2").SetPriority(100);
		sounds.LoadLocalized("StashScreen/NinjaStash_015", "tutorial_instruction1").SetPriority(100);
		sounds.LoadLocalized("StashScreen/NinjaStash_007", "tutorial_instruction2").SetPriority(100);
		sounds.LoadLocalized("StashScreen/NinjaStash_008", "tutorial_instruction3").SetPriority(100);
		sounds.LoadLocalized("StashScreen/NinjaStash_010", "intro").SetPriority(100);
		sounds.LoadLocalized("StashScreen/NinjaStash_013", "complete").SetPriority(100);
		sounds.LoadLocalized("StashScreen/NinjaStash_014", "achievement_intro1").SetPriority(100);
		sounds.LoadLocalized("StashScreen/NinjaStash_015", "achievement_intro2").SetPriority(100);
		sounds.LoadLocalized("StashScreen/NinjaStash_016", "powerup_intro1").SetPriority(100);
		sounds.LoadLocalized("StashScreen/NinjaStash_017", "powerup_intro2").SetPriority(100);
		sounds.LoadLocalized("StashScreen/NinjaStash_019", "tutorial_instruction4").SetPriority(100);
	}
	
	protected override void AfterSystemsInitialized()
	{
		SessionTrackingSystem sessionTrackingSystem = systems.Get<SessionTrackingSystem>();
		// The session starts before base initialization continues; StashSceneSystem reads the play
		// count for this same scene name and ends the session when the tutorial finishes.
		sessionTrackingSystem.StartSession("StashScene");
		
		base.AfterSystemsInitialized();
	}

}
