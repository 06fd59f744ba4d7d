using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// The first-play tutorials of the slicing levels (played, sliced by the recorded input, handed over, then skipped),
/// recording a tutorial's input and playing it back, and Level3-4's portal finale, played in the player.
/// </summary>
public class TutorialTests
{
	[Fact]
	public void Level11TutorialRunsOnTheFirstPlayHandsOverAndIsSkippedAfter()
	{
		var run = PlayerRun.WithPlayed();
		string output = run.Run("--scene Level1-1", "wait 6", "look", "wait 54");
		Assert.DoesNotContain("[exception]", output);
		PlayerRun.InOrder(output, "[sound] Level1-1Tutorial_001", "[sound] Level1-1Tutorial_006", "mouser(Clone)", "[sound] Level1-5Tutorial_10",
			"[sound] SFX/slice", "[sound] Level1-1Tutorial_011", "[sound] Level1-1Tutorial_020", "Tutorial complete",
			"[sound] Level1-1Gameplay_140", "[scene] ResultsScene");
		Assert.Equal(1, run.Saved(1).GetPlayCount("Level1-1"));

		string again = run.Run("--scene Level1-1", "wait 3");
		Assert.Contains("Skipping tutorial", again);
		Assert.DoesNotContain("Level1-1Tutorial_001", again);
		Assert.Contains("[sound] Level1-1Gameplay_140", again);
	}

	[Fact]
	public void ARecordingWrittenInRecordModeIsWhatTheTutorialPlaysBack()
	{
		var run = PlayerRun.WithPlayed();
		// A stroke up through the frozen item (world x 1, from y -4 to 2).
		string output = run.Run("--scene Level1-1 --record", "wait 8", "swipe 589 77 589 538", "wait 6");
		PlayerRun.InOrder(output, "[sound] Level1-5Tutorial_10", "[sound] SFX/slice", "Tutorial complete");
		var bytes = File.ReadAllBytes(Path.Combine(run.DataDir, "Level1-1Tutorial.bytes"));
		var samples = Enumerable.Range(0, bytes.Length / 16).Select(i => new
		{
			frame = BitConverter.ToInt32(bytes, i * 16), x = BitConverter.ToSingle(bytes, i * 16 + 4),
			y = BitConverter.ToSingle(bytes, i * 16 + 8), state = BitConverter.ToInt32(bytes, i * 16 + 12),
		}).ToList();
		// The mouse's first sample (at rest, before the hold) comes first; then the stroke, pressed, and its release.
		var stroke = samples.SkipWhile(s => s.state == 0).ToList();
		Assert.True(stroke.Count > 3);
		Assert.All(stroke, s => Assert.InRange(s.x, 0.9f, 1.1f));
		Assert.InRange(stroke[0].y, -4.1f, -3.5f);
		Assert.Equal(0, stroke.Last().state);
		Assert.True(stroke[0].frame > samples[0].frame + 100);

		string played = run.Run("--scene Level1-1", "wait 14");
		Assert.DoesNotContain("[exception]", played);
		PlayerRun.InOrder(played, "[sound] Level1-5Tutorial_10", "[sound] SFX/slice", "Tutorial complete");
	}

	[Fact]
	public void Level34PowerCellsSlicedAfterTheTimerFillThePortalAndEndTheLevel()
	{
		var run = PlayerRun.WithPlayed("Level3-4");
		// After the 60 s round (and the intro), strokes back and forth through the height where the thrown items turn.
		var commands = new List<string> { "wait 62" };
		for (int i = 0; i < 160; i++)
		{
			int y = 330 + i % 3 * 50;
			commands.Add(i % 2 == 0 ? "swipe 40 " + y + " 990 " + y : "swipe 990 " + y + " 40 " + y);
			commands.Add("wait 0.05");
		}
		commands.Add("wait 10");
		string output = run.Run("--scene Level3-4", commands.ToArray());
		Assert.DoesNotContain("[exception]", output);
		PlayerRun.InOrder(output, "sliced", "[sound] Level3-4Gameplay_2", "ENDING GAME", "[sound] Level3-4Gameplay_1", "[scene] ResultsScene");
		Assert.Equal(2, run.Saved(1).GetPlayCount("Level3-4"));
	}
}
