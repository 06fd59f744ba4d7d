/*
 * Tests mode select, the story map and the cutscenes in the player, starting from profiles that
 * Profile writes to slot 0. Assertions look for sound and scene lines and `look` output, often
 * only in the text after a scene marker cut out by After. A test can reuse one PlayerRun, so a
 * second Run sees the save the first one left.
 */
using Xunit;

/// <summary>
/// Mode select, the story map with its first-visit tutorial, and the cutscenes, played through the player.
/// </summary>
public class MapTests
{
	/// <summary>
	/// Gives the integer key that playCount, rating and lastLevelStarted use for a scene name.
	/// </summary>
	static int Id(string name) => StringLookup.GetID(name);

	/// <summary>A player with a profile in slot 0; the map's tutorial already seen unless firstVisit.</summary>
	static PlayerRun Profile(bool firstVisit, params string[] played)
	{
		var save = new GlobalSession { playerName = "APRIL" };
		// A play count on LevelSelectScene marks the map's tutorial as seen; the first test checks
		// that a first visit sets it to 1.
		if (!firstVisit)
			save.playCount[Id("LevelSelectScene")] = 1;
		foreach (var level in played)
			save.playCount[Id(level)] = 1;
		var run = new PlayerRun();
		// Saved(0) reads this slot back after a run.
		run.SetSaved(0, save);
		return run;
	}

	static string After(string output, string marker) => output.Substring(output.IndexOf(marker) + marker.Length);

	[Fact]
	public void StoryButtonOpensTheMapWhoseTutorialRunsOnlyOnTheFirstVisit()
	{
		var run = Profile(true);
		string output = run.Run("--scene ModeSelectScene", "wait 9", "click Canvas/AdventureButton", "wait 8",
			"click Canvas/World1/Level1-1", "wait 25", "quit");
		string map = After(output, "[scene] LevelSelectScene");
		Assert.Contains("[sound] ModeSelect_035", output);
		Assert.Contains("[sound] StoryMap_002", map);
		Assert.Contains("[sound] StoryMap_007", map);
		Assert.DoesNotContain("Cutscene", map);
		Assert.Equal(1, run.Saved(0).GetPlayCount("LevelSelectScene"));

		// The same run again: the save now records the map as visited, so its tutorial line is
		// absent and StoryMap_009 plays.
		string again = run.Run("--scene LevelSelectScene", "wait 3", "quit");
		Assert.DoesNotContain("StoryMap_002", again);
		Assert.Contains("[sound] StoryMap_009", again);
	}

	[Fact]
	public void EscapeFromModeSelectGoesBackToProfileSelect()
	{
		string output = Profile(false).Run("--scene ModeSelectScene", "wait 1", "key Escape", "wait 8", "quit");
		Assert.Contains("[scene] ProfileSelectScene", output);
	}

	[Fact]
	public void ALockedLevelOnlyPlaysItsLineAndAnOpenOneGoesThroughItsCutsceneToTheLevelOnSkip()
	{
		var run = Profile(false);
		string locked = run.Run("--scene LevelSelectScene", "wait 3", "click Canvas/World1/Level1-2", "wait 9", "quit");
		// A locked press plays StoryMap_012 or 013, then 016, with neither selectSuccess nor a
		// cutscene.
		Assert.Matches(@"\[sound\] StoryMap_01[23]", locked);
		Assert.Contains("[sound] StoryMap_016", locked);
		Assert.DoesNotContain("selectSuccess", locked);
		Assert.DoesNotContain("[scene] Cutscene", locked);

		string output = run.Run("--scene LevelSelectScene", "wait 3", "click Canvas/World1/Level1-1", "wait 6", "click Canvas/SkipButton", "wait 6", "quit");
		string cutscene = After(output, "[scene] Cutscene1-1");
		Assert.Contains("[scene] Level1-1", After(cutscene, "[sound] Level1-1Cutscene_001"));
		Assert.DoesNotContain("Level1-1Cutscene_003", cutscene);
	}

	[Fact]
	public void APlayedLevelOpensTheNextAndShowsItsShellsAndItsCutsceneRunsToTheLevel()
	{
		var run = Profile(false, "Level1-1");
		var save = run.Saved(0);
		// Bits 0 and 1 fill rating slots 0 and 1, so Shell_1 and Shell_2 show while Shell_3 has
		// alpha 0.
		save.rating[Id("Level1-1")] = 0b011;
		run.SetSaved(0, save);
		string output = run.Run("--scene LevelSelectScene", "wait 1", "look", "click Canvas/World1/Level1-2", "wait 20", "quit");
		Assert.Matches(@"World1\s+Level1-1\s+Shell_1\s+Shell_2\s+Shell_3 alpha=0\s+Level1-2\s+Shell_1 alpha=0", output);
		// Level1-3 stays locked, with its GreenOverlay and no shells, because only Level1-1 was
		// played.
		Assert.Matches(@"Level1-3\s+Shell_1 alpha=0\s+Shell_2 alpha=0\s+Shell_3 alpha=0\s+GreenOverlay", output);
		Assert.Equal(Id("Level1-2"), run.Saved(0).lastLevelStarted);
		Assert.Matches(@"Cutscene_001[\s\S]*Cutscene_002[\s\S]*Cutscene_003[\s\S]*\[scene\] Level1-2", After(output, "[scene] Cutscene1-2"));
	}

	[Fact]
	public void AfterAFinishedBossTheMapOpensOnTheNextWorldAndTheArrowsMoveBetweenWorlds()
	{
		var run = Profile(false, "Level1-1", "Level1-2", "Level1-3", "Level1-4", "Level1-5");
		var save = run.Saved(0);
		// With the boss level as both the last level and the last level started, the map opens on
		// World2.
		save.lastLevel = save.lastLevelStarted = Id("Level1-5");
		run.SetSaved(0, save);
		string output = run.Run("--scene LevelSelectScene", "wait 1", "look", "click Canvas/DownArrow", "wait 4", "look", "quit");
		string first = After(output, "Omniture state");
		Assert.Matches(@"World2\s+Level1-1\s+Shell_1 alpha=0\s+Shell_2 alpha=0\s+Shell_3 alpha=0\s+Level1-2[\s\S]*DownArrow", first);
		Assert.Contains("[sound] StoryMap_009", first);
		// The boss level row carries a Boss child after its hidden shells.
		Assert.Matches(@"Level1-5(\s+Shell_\d alpha=0)+\s+Boss", output);
		Assert.Matches(@"\[sound\] moveDown[\s\S]*\[sound\] StoryMap_019", output);
	}
}
