using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The stash, played in the player with a profile that has played Level1-1 (so the boot unlocked its four power-ups):
/// the tour of the first visit, the collected cells and their lines, the pages and tabs, and Escape.
/// </summary>
public class StashTests
{
	static PlayerRun Profile(bool toured)
	{
		var run = new PlayerRun();
		var save = new GlobalSession();
		save.playCount[StringLookup.GetID("Level1-1")] = 1;
		if (toured)
			save.playCount[StringLookup.GetID("StashScene")] = 1;
		run.SetSaved(0, save);
		return run;
	}

	static string[] Sounds(string output)
	{
		return Regex.Matches(output, @"\[sound\] (\S+)").Select(m => m.Groups[1].Value).Where(s => s != "click02").ToArray();
	}

	/// <summary>The page each look showed: 0 by its first power-up, 1 by its first achievement.</summary>
	static int[] Pages(string output)
	{
		return output.Split("GlobalSystems").Skip(1)
			.Select(l => l.Contains("aprilPowerup [button]") ? 0 : l.Contains("painInFoot [button]") ? 1 : -1).ToArray();
	}

	[Fact]
	public void TheTourRunsOnTheFirstVisitOnlyAndIsSavedAsPlayed()
	{
		var run = Profile(false);
		string first = run.Run("--scene StashScene", "wait 1", "look", "wait 24", "look");
		Assert.Equal(new[] { "NinjaStash_001", "NinjaStash_002", "NinjaStash_015", "NinjaStash_007", "NinjaStash_008", "NinjaStash_019", "NinjaStash_010" }, Sounds(first));
		// The hand pressed on the recorded taps; the blocker stood through the tour and is gone after it.
		Assert.Single(Regex.Matches(first, "TutorialRaycastBlocker"));
		Assert.Equal(1, run.Saved(0).GetPlayCount("StashScene"));

		string later = run.Run("--scene StashScene", "wait 0.2", "look", "wait 3");
		Assert.Equal(new[] { "NinjaStash_010" }, Sounds(later));
		Assert.DoesNotContain("TutorialRaycastBlocker", later);
		Assert.Equal(1, run.Saved(0).GetPlayCount("StashScene"));
	}

	[Fact]
	public void CellsShowWhatWasCollectedAndATapSpeaksTheEarnedOrUnearnedLine()
	{
		string output = Profile(true).Run("--scene StashScene", "wait 1", "click Canvas/StashPages/Page0/donniePowerup", "wait 1.5",
			"click Canvas/StashPages/Page0/aprilPowerup", "wait 1.5", "click Canvas/StashPages/Page0/donniePowerup", "wait 1.5");
		Assert.Equal(new[] { "donniePowerup", "leoPowerup", "mikePowerup", "raphPowerup" },
			Regex.Matches(output, @"\*\*\* Collected Achievement : (\w+)").Select(m => m.Groups[1].Value));
		Assert.Equal(34, Regex.Matches(output, "Has not collected Achievement").Count);
		// The line is loaded on the first tap and played again on the next.
		Assert.Equal(new[] { "NinjaStash_010", "donniePowerup", "aprilPowerupLocked", "donniePowerup" }, Sounds(output));
		Assert.DoesNotContain("[exception]", output);
	}

	[Fact]
	public void ArrowsTurnThePagesWrappingAndTheTabsSwitch()
	{
		// A second tap inside the 0.3 s lock turns no page; on the shared manifest's two pages, the right arrow wraps.
		string output = Profile(true).Run("--scene StashScene", "wait 1", "look", "click Canvas/RightArrow", "click Canvas/RightArrow",
			"wait 0.5", "look", "click Canvas/RightArrow", "wait 0.5", "look", "click Canvas/Tabs/AchievementTab", "wait 0.5", "look",
			"click Canvas/Tabs/PowerupTab", "wait 0.5", "look");
		Assert.Equal(new[] { 0, 1, 0, 1, 0 }, Pages(output));
	}

	[Fact]
	public void EscapeGoesToModeSelect()
	{
		string output = Profile(true).Run("--scene StashScene", "wait 1", "key Escape", "wait 6");
		Assert.Contains("[scene] ModeSelectScene", output);
	}
}
