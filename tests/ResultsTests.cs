using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The results screen after Level1-1, played in the player: shells per rating bit, score and high score, the awards
/// the play unlocked, and the ways out (next cutscene, replay, Escape to the map).
/// </summary>
public class ResultsTests
{
	/// <summary>
	/// A profile that has played Level1-1 once with two rating bits (so its first-play tutorial is skipped and the
	/// bits merge into any new play's) and Level1-5 once, whose unlocks (aprilPowerup, tigerTamer) are tested only
	/// after a play: the boot's first test covers the four power-ups of Level1-1 alone.
	/// </summary>
	static PlayerRun Profile()
	{
		var run = new PlayerRun();
		var save = new GlobalSession();
		save.playCount[0] = 1;
		save.rating[0] = 3;
		save.highScore[0] = 24;
		save.playCount[4] = 1;
		run.SetSaved(0, save);
		return run;
	}

	static int Count(string output, string pattern)
	{
		return Regex.Matches(output, pattern).Count;
	}

	[Fact]
	public void ResultsShowShellsScoresAndNewAwardsAndNextLoadsTheNextCutscene()
	{
		var run = Profile();
		string output = run.Run("--scene Level1-1", "wait 45", "look", "click Canvas/Panel_2/Awards/Award_1", "wait 1",
			"click Canvas/Panel_3/NextButton", "wait 5");

		Assert.Contains("[scene] ResultsScene", output);
		Assert.Contains("You got a 2 shell rating!", output);
		// One button a shell (the mended second loop made two), and the first two shells popped.
		Assert.Equal(3, Count(output, @"ResultsShellButton\(Clone\)"));
		Assert.Equal(2, Count(output, @"ResultsShellButton\(Clone\) \[button\]\r?\n        Popped"));
		Assert.Contains("ResultsScore text=\"0\"", output);
		Assert.Contains("ResultsHighscore text=\"24\"", output);
		// The unlocks of this play, shown once each, in id order; a tap on the first speaks its line.
		Assert.Equal(new[] { "aprilPowerup", "tigerTamer" }, Regex.Matches(output, "UNLOCKED ACHIEVEMENT: (\\w+)").Select(m => m.Groups[1].Value));
		Assert.Equal(2, Count(output, @"Award_\d \[button\]\r?\n        Popped"));
		Assert.Contains("[sound] aprilPowerup", output);
		Assert.True(run.Saved(0).CollectedAchievementOrPowerup("tigerTamer"));
		Assert.Contains("[scene] Cutscene1-2", output.Substring(output.IndexOf("[scene] ResultsScene")));
	}

	[Fact]
	public void ReplayPlaysTheLevelAgainAndEscapeGoesToTheMap()
	{
		var run = Profile();
		string output = run.Run("--scene Level1-1", "wait 45", "click Canvas/Panel_3/ReplayButton", "wait 45", "key Escape", "wait 5");

		var scenes = Regex.Matches(output, @"\[scene\] (\S+)").Select(m => m.Groups[1].Value).Where(s => s != "LoadingScene").ToArray();
		Assert.Equal(new[] { "Level1-1", "ResultsScene", "Level1-1", "ResultsScene", "LevelSelectScene" }, scenes);
		// What was collected after the first play is not shown again after the second.
		Assert.Equal(1, Count(output, "UNLOCKED ACHIEVEMENT: aprilPowerup"));
	}
}
