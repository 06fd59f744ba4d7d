using Bombe;
using UnityEngine;

/// <summary>
/// The boss levels: the slicing level's systems without the round timer, and the fight. The boss
/// (the scene's BossView) idles, jumps along its paths and throws hazards at the player; after its
/// time the end item comes, and slicing it makes the boss vulnerable; a swipe on the boss then
/// ends the level. "vo" is the default channel, as the subclasses load their lines with a null
/// channel (SwipeLevelSystems.SetupSounds makes it so).
/// </summary>
public class BossLevelSystems : SwipeLevelSystems
{
	public BossView boss;
	public ItemRecord endItem;
	/// <summary>
	/// The scene loaded at the end; empty for ResultsScene.
	/// </summary>
	public string exitScene;

	/// <summary>
	/// The session is tracked after the hazards move, so the hits of a step are counted in it.
	/// </summary>
	protected override void AddSystems()
	{
		base.AddSystems();
		systems.Remove<EndTimedGameSystem>();
		systems.Remove<SessionTrackingSystem>();

		systems
			.Add(new BossControllerSystem(boss))
			.Add<BossAttackSpawnSystem>()
			.Add<ProcessIncomingHazardSystem>()
			.Add<BossSwipeInactivitySystem>()
			.Add(new SpawnBossEndItemSystem(endItem))
			.Add<ProcessBossHitBySpecialAOE>()
			.Add<SessionTrackingSystem>()
			.Add(new EndBossLevelSystem(exitScene));

		if (sounds.HasSound("intro2"))
		{
			systems.Get<PlayStartupSoundSystem>(true).SetSounds(new string[]{"intro", "intro2"});
		}
	}
}
