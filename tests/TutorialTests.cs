using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The first-play tutorials of the slicing levels (the recorded input's demonstration, the player's turn at the prompt,
/// the hand-over, then skipped), recording a tutorial's demonstration and playing it back, and Level3-4's portal finale,
/// played in the player.
/// </summary>
public class TutorialTests
{
	[Fact]
	public void Level11TutorialDemonstratesWaitsForThePlayersSwipeHandsOverAndIsSkippedAfter()
	{
		var run = PlayerRun.WithPlayed();
		// At the prompt, a stroke that misses (world x -5.7), then one up through the frozen item (world x 1, y -4 to 2).
		var steps = PlayerRun.Steps(run.Run("--scene Level1-1", "wait 6.5", "swipe 100 77 100 538", "wait 1", "look", PlayerRun.Mark,
			"swipe 589 77 589 538", "wait 1", PlayerRun.Mark, "wait 50"));
		Assert.DoesNotContain("[exception]", string.Join("", steps));
		// The recorded input slices the demonstration wave before the "try" line; the stroke that misses leaves the item waiting.
		PlayerRun.InOrder(steps[0], "[sound] Level1-1Tutorial_001", "[sound] Level1-1Tutorial_006", "[sound] SFX/slice",
			"[sound] Level1-5Tutorial_10", "mouser(Clone)", "SwipePrompt(Clone)");
		Assert.Single(Regex.Matches(steps[0], "SFX/slice"));
		// The player's swipe cuts it, and the first closing line plays whole before the next.
		PlayerRun.InOrder(steps[1], "[sound] SFX/slice", "[sound] Level1-1Tutorial_011");
		Assert.DoesNotContain("Level1-1Tutorial_013", steps[1]);
		PlayerRun.InOrder(steps[2], "[sound] Level1-1Tutorial_013", "[sound] Level1-1Tutorial_020", "Tutorial complete",
			"[sound] Level1-1Gameplay_140", "[scene] ResultsScene");
		Assert.Equal(1, run.Saved(1).GetPlayCount("Level1-1"));

		string again = run.Run("--scene Level1-1", "wait 3");
		Assert.Contains("Skipping tutorial", again);
		Assert.DoesNotContain("Level1-1Tutorial_001", again);
		Assert.Contains("[sound] Level1-1Gameplay_140", again);
	}

	[Fact]
	public void ARecordingWrittenInRecordModeIsTheDemonstrationPlayedBackAndThePromptClosesByItself()
	{
		var run = PlayerRun.WithPlayed();
		// In the demonstration, a stroke up through the middle item of the wave (world x 0.1, from y -1 to 3) at the top of its rise.
		string output = run.Run("--scene Level1-1 --record", "wait 3.2", "swipe 520 307 520 614", "wait 20");
		PlayerRun.InOrder(output, "[sound] SFX/slice", "[sound] Level1-5Tutorial_10", "Tutorial complete");
		var bytes = File.ReadAllBytes(Path.Combine(run.DataDir, "Level1-1Tutorial.bytes"));
		var samples = Enumerable.Range(0, bytes.Length / 16).Select(i => new
		{
			frame = BitConverter.ToInt32(bytes, i * 16), x = BitConverter.ToSingle(bytes, i * 16 + 4),
			y = BitConverter.ToSingle(bytes, i * 16 + 8), state = BitConverter.ToInt32(bytes, i * 16 + 12),
		}).ToList();
		// The mouse's first sample (at rest, before the hold) comes first; then the stroke, pressed, and its release.
		var stroke = samples.SkipWhile(s => s.state == 0).ToList();
		Assert.True(stroke.Count > 3);
		Assert.All(stroke, s => Assert.InRange(s.x, 0, 0.2f));
		Assert.InRange(stroke[0].y, -1.1f, -0.9f);
		Assert.Equal(0, stroke.Last().state);
		// The recording runs from the demonstration on (2.15 s in), so the stroke at 3.2 s is about its 64th frame.
		Assert.InRange(stroke[0].frame, 55, 75);

		// Played back, it cuts the middle item alone; with no swipe of the player's, the prompt closes after its time.
		var played = PlayerRun.Steps(run.Run("--scene Level1-1", "wait 3.6", "look", PlayerRun.Mark, "wait 20"));
		Assert.DoesNotContain("[exception]", string.Join("", played));
		Assert.Equal(2, Regex.Matches(played[0], "\nmouser\\(Clone\\)").Count);
		Assert.Contains("mouserHalf", played[0]);
		PlayerRun.InOrder(played[1], "[sound] Level1-5Tutorial_10", "[sound] Level1-1Tutorial_011", "Tutorial complete", "[sound] Level1-1Gameplay_140");
		Assert.DoesNotContain("SFX/slice", played[1]);
	}

	/// <summary>A tutorial action that notes its frame when it runs.</summary>
	public class Noted : PlaybackAction
	{
		public List<int> ran;
		public override void Execute(SystemManager manager) { ran.Add(frame); }
	}

	[Fact]
	public void RecordedInputAndActionsSharingAFramePlayInTurnAndAJumpResumesAtTheNextEntry()
	{
		GameFixture.Start();
		var stream = new MemoryStream();
		var writer = new BinaryWriter(stream);
		foreach (var (frame, x) in new[] { (0, 1f), (0, 2f), (5, 5f), (9, 9f) })
		{
			writer.Write(frame); writer.Write(x); writer.Write(0f); writer.Write(1);
		}
		var playback = new PlaybackInputSystem(stream.ToArray());
		var manager = new SystemManager().Add(playback).Add<ProcessInputSystem>().Initialize();
		var input = manager.Get<ProcessInputSystem>();
		var played = new List<float>();
		Action<int> steps = n => { for (int i = 0; i < n; i++) { manager.Step(); if (input.changed) played.Add(input.current.x); } };
		steps(6);
		Assert.Equal(new[] { 1f, 2f, 5f }, played);
		// Set between two entries, playback goes on from the next one without replaying the one before.
		playback.frameNum = 6;
		steps(4);
		Assert.Equal(new[] { 1f, 2f, 5f, 9f }, played);

		var record = ScriptableObject.CreateInstance<TutorialRecord>();
		var ran = new List<int>();
		foreach (int frame in new[] { 2, 2, 4 })
		{
			var action = ScriptableObject.CreateInstance<Noted>();
			action.frame = frame;
			action.ran = ran;
			record.actions.Add(action);
		}
		var tutorial = new TutorialPlaybackSystem(record);
		int completed = 0;
		tutorial.completed.Connect(() => completed++);
		manager = new SystemManager().Add(tutorial).Initialize();
		for (int i = 0; i < 6; i++)
			manager.Step();
		Assert.Equal(new[] { 2, 2, 4 }, ran);
		Assert.Equal(1, completed);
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
