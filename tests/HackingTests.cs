using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Xunit;

/// <summary>
/// The hacking level (Level3-3): the tutorial's own solve, boards read from `look` and tapped in the player, the
/// saucers sliced over three waves into ResultsScene, the dojo's clock; and HackingLogic's board rules.
/// </summary>
public class HackingTests
{
	/// <summary>The player in its own process, answering command by command, so a test can read the board it was dealt.</summary>
	sealed class Live : IDisposable
	{
		readonly Process _process;
		public readonly StringBuilder Output = new StringBuilder();

		public Live(PlayerRun run, string arguments)
		{
			_process = Process.Start(run.StartInfo(arguments));
		}

		/// <summary>Runs the commands and returns what they printed (up to an unknown command used as a mark).</summary>
		public List<string> Send(params string[] commands)
		{
			foreach (var c in commands.Concat(new[] { "mark" }))
				_process.StandardInput.WriteLine(c);
			var lines = new List<string>();
			string line;
			while ((line = _process.StandardOutput.ReadLine()) != null && line != "unknown command: mark")
				lines.Add(line);
			Output.AppendLine(string.Join("\n", lines));
			return lines;
		}

		/// <summary>The board as `look` shows it: the first example row (the pattern), the player's row and the buttons.</summary>
		public Dictionary<string, List<string>> Board()
		{
			var rows = new Dictionary<string, List<string>> { { "Example1", new List<string>() }, { "UserSequence", new List<string>() }, { "Buttons", new List<string>() } };
			List<string> row = null;
			foreach (var line in Send("look").Select(l => l.Trim()))
			{
				if (line.EndsWith("[button]") && row != null) row.Add(line.Split(' ')[0]);
				else if (!line.StartsWith("Shape") && !line.StartsWith("BG")) rows.TryGetValue(line, out row);
			}
			return rows;
		}

		public void Dispose()
		{
			_process.StandardInput.Close();
			Output.Append(_process.StandardOutput.ReadToEnd());
			_process.WaitForExit(60000);
		}
	}

	/// <summary>Waits for the next board, taps a wrong button once (when asked), then the pattern's missing symbols.</summary>
	static void Solve(Live live, bool wrongFirst)
	{
		var board = live.Board();
		for (int i = 0; i < 20 && board["Example1"].Count == 0; i++)
		{
			live.Send("wait 1");
			board = live.Board();
		}
		var pattern = board["Example1"];
		Assert.NotEmpty(pattern);
		if (wrongFirst)
			live.Send("click Buttons/" + board["Buttons"].First(b => b != pattern[board["UserSequence"].IndexOf("Empty")]), "wait 1");
		for (int i = 0; i < pattern.Count; i++)
			if (board["UserSequence"][i] == "Empty")
				live.Send("click Buttons/" + pattern[i], "wait 0.5");
	}

	static void SliceSaucers(Live live)
	{
		live.Send("wait 5", "swipe 20 445 1000 445", "wait 0.3", "swipe 20 522 1000 522", "wait 0.3", "swipe 20 400 1000 400", "wait 0.3", "swipe 20 560 1000 560", "wait 5");
	}

	[Fact]
	public void FirstPlayTutorialSolvesABoardThenThreeTappedBoardsAndSlicedWavesEndInResults()
	{
		var run = PlayerRun.WithPlayed();
		var live = new Live(run, "--scene Level3-3");
		live.Send("wait 28");
		for (int wave = 0; wave < 3; wave++)
		{
			Solve(live, wave == 0);
			SliceSaucers(live);
		}
		live.Send("wait 12");
		live.Dispose();
		string output = live.Output.ToString();

		Assert.DoesNotContain("[exception]", output);
		// The tutorial's own tap, its shields down and the hand-off to the main game's intro.
		int tutorial = output.IndexOf("[sound] HackingTutorial_1"), intro = output.IndexOf("[sound] Level3-3Gameplay_950");
		Assert.True(tutorial >= 0 && tutorial < output.IndexOf("[sound] SFX/kraang_forcefield_shutdown") && output.IndexOf("[sound] SFX/kraang_forcefield_shutdown") < intro, output);
		// The wrong tap: the negative sound and a hint line (Level3-3Tutorial_928..931).
		Assert.Contains("[sound] SFX_KraangCoding_Input_Negative", output);
		Assert.Matches("Level3-3Tutorial_9(28|29|30|31)", output);
		Assert.Contains("Score: 12", output);
		int exit = output.IndexOf("[sound] Level3-3Gameplay_1010");
		Assert.True(exit > 0 && exit < output.IndexOf("[scene] ResultsScene"), output);
		var saved = run.Saved(1);
		Assert.Equal(1, saved.GetPlayCount("Level3-3"));
		Assert.Equal(3, saved.GetWaveCount("Level3-3"));
		Assert.Equal(12, saved.GetHighScore("Level3-3"));
		// One incorrect guess: fewer than 3 earns the second shell, but not the third (fewer than 1).
		Assert.True(saved.HasRatingInSlot("Level3-3", 0) && saved.HasRatingInSlot("Level3-3", 1));
		Assert.False(saved.HasRatingInSlot("Level3-3", 2));
	}

	[Fact]
	public void LaterPlaysSkipTheTutorialAndTheIdleLinesComeAfterTheirWaits()
	{
		var run = PlayerRun.WithPlayed("Level3-3");
		string output = run.Run("--scene Level3-3", "wait 22");

		Assert.DoesNotContain("[exception]", output);
		Assert.Contains("Skipping tutorial", output);
		Assert.DoesNotContain("HackingTutorial_1", output);
		// The board is spoken, then 7 s without a tap (and no voice) bring "inactivityHack".
		int spoken = output.LastIndexOf("[sound] Level3-3Gameplay_990");
		Assert.True(spoken > 0 && output.IndexOf("[sound] Level3-3Tutorial_926") > spoken, output);
	}

	[Fact]
	public void DojoFromTheDojoSelectTheClockEndsTheGameIntoResultsWithTheDojoHackSession()
	{
		var run = PlayerRun.WithPlayed("Level3-3");
		string output = run.Run("--scene DojoSelectScene", "wait 3", "click Canvas/HackingButton", "wait 62");

		Assert.DoesNotContain("[exception]", output);
		Assert.Contains("Dojo mode!", output);
		Assert.Contains("Starting session: DojoHack", output);
		Assert.Contains("Adjusting round time to: 45", output);
		// Nothing tapped: the clock runs out, the zero-score exit line plays, then the results.
		int exit = output.IndexOf("[sound] HackingGameplay_61");
		Assert.True(exit > 0 && exit < output.IndexOf("[scene] ResultsScene"), output);
		Assert.Equal(1, run.Saved(1).GetPlayCount("DojoHack"));
	}

	// ---- HackingLogic's board rules ----

	static BoardRoundManifest Manifest(params BoardRound[] rounds)
	{
		var manifest = UnityEngine.ScriptableObject.CreateInstance<BoardRoundManifest>();
		manifest.rounds = rounds.ToList();
		return manifest;
	}

	[Fact]
	public void APatternsLettersTakeDistinctButtonsOfTheAllowedColorsAndRepeatTheirSymbol()
	{
		for (int seed = 0; seed < 20; seed++)
		{
			var logic = new HackingLogic(Manifest(new BoardRound { numColors = 2, numOptions = 6, patterns = "ABCA" }), new Random(seed)).GenerateGame(0);

			Assert.Equal(6, logic.symbolOptions.Distinct().Count());
			Assert.Equal(2, logic.symbolOptions.Select(s => s.color).Distinct().Count());
			Assert.Equal(4, logic.sequence.Count);
			Assert.Equal(logic.sequence[0], logic.sequence[3]);
			Assert.Equal(3, logic.sequence.Distinct().Count());
			Assert.All(logic.sequence, s => Assert.Contains(s, logic.symbolOptions));
		}
	}

	[Fact]
	public void TheRightSymbolsInTurnSolveTheBoardAndTheIndexStaysOnTheLast()
	{
		var logic = new HackingLogic(Manifest(new BoardRound { numOptions = 4, patterns = "AB" }), new Random(1)).GenerateGame(0);
		var wrong = logic.symbolOptions.First(s => !s.Equals(logic.sequence[0]));

		Assert.False(logic.TestSelection(wrong));
		Assert.True(logic.TestSelection(logic.sequence[0]));
		logic.NextPiece();
		Assert.False(logic.solved);
		Assert.True(logic.TestSelection(logic.sequence[1]));
		logic.NextPiece();
		logic.NextPiece();
		Assert.True(logic.solved);
		Assert.Equal(1, logic.currentIndex);
		Assert.True(logic.currentSymbol.Equals(logic.sequence[1]));
	}

	[Fact]
	public void RoundsWalkTheTypesByTheirCountsAndTooManyButtonsThrottleOrStop()
	{
		var first = new BoardRound { numRounds = 2, numOptions = 4, patterns = "AB" };
		var second = new BoardRound { numRounds = 3, numOptions = 4, patterns = "AB" };
		var manifest = Manifest(first, second);
		Assert.Equal(5, manifest.numRounds);
		Assert.Same(first, manifest.GetRound(1));
		Assert.Same(second, manifest.GetRound(2));
		Assert.Same(second, manifest.GetRound(9));

		// Eight buttons from one color of two shapes (4 symbols) can't be, nor can six: it stops.
		var few = new BoardRound { numColors = 2, numOptions = 8, patterns = "AB" };
		few.shapes = new List<HackingLogic.SShape> { HackingLogic.SShape.Circle, HackingLogic.SShape.Star, HackingLogic.SShape.Diamond };
		var logic = new HackingLogic(Manifest(few), new Random(2)).GenerateGame(0);
		Assert.Equal(6, logic.symbolOptions.Count);
		few.numOptions = 8;
		few.numColors = 1;
		Assert.Throws<UnityEngine.UnityException>(() => new HackingLogic(Manifest(few), new Random(2)).GenerateGame(0));
	}

	[Fact]
	public void TheDojoAdjustmentTakesTheLoopsEntryOrTheLastAndIgnoresBlanksAndNegatives()
	{
		var round = new BoardRound { dojoTimeAdjust = "45, 30, 20" };
		Assert.Equal(45f, round.GetAdjustmentTime(0));
		Assert.Equal(20f, round.GetAdjustmentTime(2));
		Assert.Equal(20f, round.GetAdjustmentTime(7));
		Assert.Equal(0f, new BoardRound().GetAdjustmentTime(0));
		Assert.Equal(0f, new BoardRound { dojoTimeAdjust = "-5" }.GetAdjustmentTime(0));
	}
}
