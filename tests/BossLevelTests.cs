using System.Collections.Generic;
using Xunit;

/// <summary>
/// The boss levels, played in the player: hazards thrown and sliced, the end item after the boss's time, the boss made
/// vulnerable by it and swiped, the session saved and ResultsScene; and the fight going on without a round timer.
/// </summary>
public class BossLevelTests
{
	/// <summary>Strokes across the screen one after another at heights that move about, for about 110 s.</summary>
	static string[] Strokes()
	{
		var commands = new List<string> { "wait 2" };
		for (int i = 1; i < 440; i++)
		{
			int y = 150 + i * 53 % 500;
			commands.Add("swipe 50 " + y + " 980 " + (y + 30));
			commands.Add("wait 0.05");
		}
		commands.Add("wait 5");
		return commands.ToArray();
	}

	[Theory]
	[InlineData("Level1-5", "shuriken", "iceCreamKitty", "aprilPowerup")]
	[InlineData("Level2-5", "net", "sprayCheese", "caseyJonesPowerup")]
	[InlineData("Level3-5", "krangPrimeCrate", "giantPizzaShake", "broPowerup")]
	public void TheEndItemSlicedMakesTheBossVulnerableAndASwipeOnItEndsInResults(string level, string hazard, string endItem, string unlock)
	{
		var run = PlayerRun.WithPlayed();
		string output = run.Run("--scene " + level, Strokes());

		Assert.DoesNotContain("[exception]", output);
		int vulnerable = output.IndexOf("Found boss vulnerable.");
		int got = output.IndexOf("Got that boss!");
		Assert.True(output.IndexOf("Spawn time reached.") < vulnerable && vulnerable < got, output);
		Assert.True(got < output.IndexOf("[scene] ResultsScene"), output);
		Assert.Contains("UNLOCKED ACHIEVEMENT: " + unlock, output);

		var saved = run.Saved(1);
		Assert.Equal(1, saved.GetPlayCount(level));
		Assert.True(saved.GetSwipeCount(hazard) > 0, output);
		Assert.Equal(3, saved.GetSwipeCount(endItem));
		Assert.True(saved.CollectedAchievementOrPowerup(unlock));
	}

	[Fact]
	public void UnslicedHazardsHitThePlayerAndTheFightGoesOnPastTheBossTime()
	{
		var run = new PlayerRun();
		string output = run.Run("--scene Level1-5", "wait 90");

		Assert.DoesNotContain("[exception]", output);
		// The "incomingHit" lines (Level1-5Gameplay_14..16) answer a hazard that reached the player.
		Assert.Matches(@"\[sound\] Level1-5Gameplay_1[456]", output);
		Assert.Contains("Spawn time reached.", output);
		Assert.DoesNotContain("Got that boss!", output);
		Assert.DoesNotContain("[scene] ResultsScene", output);
	}
}
