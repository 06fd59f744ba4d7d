using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The pizza launcher (Level2-3) in the player: the first play's tutorial handing over to the round, a story round
/// aimed, fired, scored and ended at 60 s, and the dojo's round ended by three escaped robots.
/// </summary>
public class PizzaTests
{
	static string Lines(string output)
	{
		return string.Join(" ", Regex.Matches(output, @"\[(?:sound|scene)\] (\S+)|(SHOOTING PIZZA)").Cast<Match>()
			.Select(m => m.Groups[1].Success ? m.Groups[1].Value : "shot").Where(l => !l.StartsWith("SFX/launcher")));
	}

	[Fact]
	public void TheFirstPlayDemonstratesThenTheTwoRobotsLeftStartTheRound()
	{
		// The demo drags and fires at the first robot; the player then lowers the launcher a little from its recoil and
		// downs the two frozen robots with one pizza.
		string output = PlayerRun.WithPlayed().Run("--scene Level2-3", "wait 12", "swipe 300 400 770 400", "tap 500 300", "wait 6", "look");
		Assert.DoesNotContain("[exception]", output);
		Assert.Equal("Level2-3 Level2-3Tutorial_770 Level2-3Tutorial_771 Level2-3Tutorial_772 shot SFX/pizza_hit1 Level2-3Tutorial_774 "
			+ "shot Level2-3Tutorial_775 SFX/pizza_hit1 SFX/pizza_hit2 Level2-3Tutorial_776 Level2-3Tutorial_777 Level2-3Gameplay_778",
			Lines(output));
		// Tutorial hits do not score; the round's first wave is down.
		Assert.Contains("Score text=\"0\"", output);
		Assert.Equal(3, Regex.Matches(output, @"\n\s*ParachuteFootBot\(Clone\)").Count);
	}

	[Fact]
	public void AStoryRoundIsAimedFiredScoredAndEndsAt60Seconds()
	{
		// Played before: no tutorial. The launcher starts at 45 degrees, where one robot of the first wave is in the
		// pizza's path; a drag to the right lowers it so the pizza goes through all three: 1 + 2 + 3.
		var run = PlayerRun.WithPlayed("Level2-3");
		string output = run.Run("--scene Level2-3", "wait 3", "swipe 300 400 700 400", "tap 500 300", "wait 2", "look", "wait 80");
		Assert.DoesNotContain("[exception]", output);
		Assert.Contains("Starting session: Level2-3", output);
		Assert.Matches(@"SHOOTING PIZZA\s+(\[sound\] SFX/launcher_\w+\s+)*\[sound\] SFX/pizza_hit1\s+\[sound\] Level2-3Gameplay_781\s+\[sound\] SFX/pizza_hit2\s+\[sound\] SFX/pizza_hit3", output);
		Assert.Contains("Score text=\"6\"", output);
		Assert.Matches(@"\[sound\] Level2-3Gameplay_786\s+Round over![\s\S]*\[scene\] ResultsScene", output);
		var saved = run.Saved(1);
		Assert.Equal(2, saved.GetPlayCount("Level2-3"));
		Assert.Equal(6, saved.GetHighScore("Level2-3"));
	}

	[Fact]
	public void APizzaThatHitsNothingIsAMissAndTheThirdMissPlaysTheFailLine()
	{
		// Dragged down to its lowest angle (15 degrees) the pizza passes under the robots still high up; a drag turns
		// the launcher by about 10 degrees, and each shot recoils it to 80.
		var commands = new System.Collections.Generic.List<string> { "wait 0.2" };
		foreach (int drags in new[] { 3, 7, 7 })
		{
			for (int i = 0; i < drags; i++)
				commands.Add("swipe 0 400 1020 400");
			commands.AddRange(new[] { "tap 500 300", "wait 0.5" });
		}
		commands.Add("wait 2");
		string output = PlayerRun.WithPlayed("Level2-3").Run("--scene Level2-3", commands.ToArray());
		Assert.DoesNotContain("[exception]", output);
		Assert.Equal(3, Regex.Matches(output, "SHOOTING PIZZA").Count);
		Assert.DoesNotContain("pizza_hit", output);
		Assert.Single(Regex.Matches(output, @"\[sound\] Level2-3Gameplay_785"));
		Assert.Matches(@"(SHOOTING PIZZA[\s\S]*){3}Level2-3Gameplay_785", output);
	}

	[Fact]
	public void TheDojoRoundHasNoClockAndEndsOnTheThirdEscapedRobot()
	{
		var run = PlayerRun.WithPlayed("Level2-3");
		string output = run.Run("--scene DojoSelectScene", "wait 2", "click Canvas/PizzaButton", "wait 6", "look", "wait 30");
		Assert.DoesNotContain("[exception]", output);
		Assert.Contains("Starting session: DojoPizza", output);
		Assert.Matches(@"ScoreUIPizzaLauncher\s+Score text=""0""\s+Strikes\s+Strike1\s+Strike2\s+Strike3\s+HUDTimer\(Clone\)\s+Fill fill=0\.00", output);
		// Nothing hit: every robot of the first wave escapes, the third strike ends the round with the zero-score line.
		Assert.Matches(@"\[sound\] SFX/pizza_strike[\s\S]*Session Information \[DojoPizza\]\s+Score: 0[\s\S]*\[sound\] Level2-3Gameplay_787\s+Round over![\s\S]*\[scene\] ResultsScene", output);
		Assert.DoesNotContain("Level2-3Gameplay_786", output);
		Assert.Equal(1, run.Saved(1).GetPlayCount("DojoPizza"));
	}
}
