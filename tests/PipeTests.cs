using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The pipe puzzle (Level1-3): the tutorials, a wrong valve tap and three solved puzzles played in the player to
/// ResultsScene; the rules of the water's path from the valve to the end, and of the mouser count.
/// </summary>
public class PipeTests
{
	static string Cell(int c, int r)
	{
		return "tap " + (512 + 153.6f * c).ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + (384 + 153.6f * r).ToString(System.Globalization.CultureInfo.InvariantCulture);
	}

	const int ValveC = -3, ValveR = 0;

	/// <summary>Every pipe has two states: a tap on each cell turns each scrambled pipe back (the others take no taps).</summary>
	static IEnumerable<string> TurnEveryPipe()
	{
		for (int c = -2; c <= 3; c++)
			for (int r = -2; r <= 1; r++)
			{
				yield return Cell(c, r);
				yield return "wait 0.2";
			}
	}

	[Fact]
	public void TutorialPlaysItselfAWrongValveReloadsAndThreePuzzlesEndInResults()
	{
		var run = PlayerRun.WithPlayed();
		var commands = new List<string> { "wait 13" };
		commands.AddRange(TurnEveryPipe());
		commands.AddRange(new[] { Cell(ValveC, ValveR), "wait 6", Cell(ValveC, ValveR), "wait 8" });
		for (int i = 0; i < 3; i++)
		{
			commands.AddRange(TurnEveryPipe());
			commands.AddRange(new[] { Cell(ValveC, ValveR), "wait 8" });
		}
		commands.Add("wait 8");
		string output = run.Run("--scene Level1-3", commands.ToArray());

		Assert.DoesNotContain("[exception]", output);
		// The first tutorial's recording turns its pipe and opens the valve before the second tutorial loads.
		string tutorial = output.Substring(0, output.IndexOf("[scene] PipeScene_Tutorial_02"));
		Assert.Contains("[sound] SFX/PipeRotate", tutorial);
		Assert.Contains("[sound] SFX/PipeValveSpin", tutorial);
		// The untouched first puzzle fails once and loads again, one fail line.
		int fail = output.IndexOf("Did we win? False");
		Assert.True(fail > 0, output);
		string first = Regex.Match(output, @"\[scene\] PipeScene_Easy_0\d").Value;
		Assert.Contains(first, output.Substring(fail));
		Assert.Equal(1, new[] { "650", "651", "652" }.Sum(n => output.Split("[sound] Level1-3Gameplay_" + n).Length - 1));
		Assert.Equal(3, output.Split("Did we win? True").Length - 1);
		Assert.Contains("[scene] ResultsScene", output);

		var saved = run.Saved(1);
		Assert.Equal(1, saved.GetPlayCount("Level1-3"));
		Assert.True(saved.HasRatingInSlot("Level1-3", 0));
		Assert.True(saved.HasRatingInSlot("Level1-3", 1));
		Assert.False(saved.HasRatingInSlot("Level1-3", 2));
	}

	// ---- the path rules (in-process) ----

	static PipeSize _size;

	static PipeNode Node(string name, float x, int[] states, float endY = 0)
	{
		if (_size == null)
		{
			_size = ScriptableObject.CreateInstance<PipeSize>();
			_size.start = new Vector3(-1, 0, 0);
			_size.end = new Vector3(1, 0, 0);
		}
		var go = new GameObject(name);
		go.transform.position = new Vector3(x, endY, 0);
		go.AddComponent<BoxCollider>();
		var node = go.AddComponent<PipeNode>();
		node.pipeSize = _size;
		node.states = states;
		node.distractorEnabled = true;
		return node;
	}

	/// <summary>The valve at x -2, a pipe at 0 in the given states, the end at x 2 (raised by endY); nothing scrambled.</summary>
	static SystemManager Board(int[] pipeStates, float endY = 0)
	{
		GameFixture.ResetEngine();
		var valve = Node("Valve", -2, new[] { 0 });
		Node("Pipe", 0, pipeStates);
		var end = Node("End", 2, new[] { 0 }, endY);
		var layout = new PipeLayoutSystem(0, 1);
		layout.start = valve;
		layout.end = end;
		var manager = new SystemManager().Add<ProcessInputSystem>().Add<ProcessTapSystem>().Add<ProcessSwipesSystem>()
			.Add(layout).Add<ProcessPipeSwipeSystem>().Add<SolvePipeSystem>().Initialize();
		manager.stepDeltaTime = 1f / 60f;
		return manager;
	}

	[Fact]
	public void InTheDojoTheTimerEndsThePipeGameIntoResultsWithTheDojoPipeSession()
	{
		var run = PlayerRun.WithPlayed("Level1-3");
		// The valve opened on the unsolved puzzle just before the clock ends: its failed flow pauses the timer
		// while the exit line plays, and the unpause after it still lets the round end.
		string output = run.Run("--scene DojoSelectScene", "wait 3", "click Canvas/PipesButton", "wait 51.1", Cell(ValveC, ValveR), "wait 20");

		Assert.DoesNotContain("[exception]", output);
		// No tutorial in the dojo: its intro line, then nothing solved before the 45 s clock ends it.
		Assert.Contains("Starting session: DojoPipe", output);
		PlayerRun.InOrder(output, "[scene] Level1-3", "[sound] PipePUTutorial_15",
			"[sound] PipePUGameplay_26", "[sound] PipePUGameplay_29_DUPL", "[sound] SFX/PipeFail", "[scene] ResultsScene");
		Assert.DoesNotContain("PipeScene_Tutorial", output);
		Assert.Equal(1, run.Saved(1).GetPlayCount("DojoPipe"));
	}

	[Fact]
	public void APuzzleStartedOnItsOwnSetsUpWithoutLevel13AndItsValveFlows()
	{
		var commands = new List<string> { "wait 1" };
		commands.AddRange(TurnEveryPipe());
		commands.AddRange(new[] { Cell(ValveC, ValveR), "wait 5" });
		string output = new PlayerRun().Run("--scene PipeScene_Easy_01", commands.ToArray());

		Assert.DoesNotContain("[exception]", output);
		Assert.Contains("Solving!", output);
	}

	static string Path(SystemManager manager)
	{
		return string.Join(" ", manager.Get<PipeLayoutSystem>().queue.Select(n => n.name + (n.flipped ? "~" : "")));
	}

	[Fact]
	public void WaterFollowsTheJoinedEndsEitherWayRoundToTheEnd()
	{
		var manager = Board(new[] { 0, 90 });
		manager.Get<PipeLayoutSystem>().Solve();
		Assert.Equal("Valve Pipe End", Path(manager));
		Assert.True(manager.Get<PipeLayoutSystem>().didSolvePuzzle);

		// Turned half round, the pipe's end meets the valve: the water enters it there (flipped) and leaves by its start.
		manager = Board(new[] { 180 });
		manager.Get<PipeLayoutSystem>().Solve();
		Assert.Equal("Valve Pipe~ End", Path(manager));
		Assert.True(manager.Get<PipeLayoutSystem>().didSolvePuzzle);
	}

	[Fact]
	public void ATurnedPipeOrAnEndOutOfReachStopsTheWater()
	{
		var manager = Board(new[] { 90 });
		manager.Get<PipeLayoutSystem>().Solve();
		Assert.Equal("Valve", Path(manager));
		Assert.False(manager.Get<PipeLayoutSystem>().didSolvePuzzle);

		// Ends join when less than a unit apart.
		manager = Board(new[] { 0 }, 0.9f);
		manager.Get<PipeLayoutSystem>().Solve();
		Assert.True(manager.Get<PipeLayoutSystem>().didSolvePuzzle);
		manager = Board(new[] { 0 }, 1.1f);
		manager.Get<PipeLayoutSystem>().Solve();
		Assert.Equal("Valve Pipe", Path(manager));
		Assert.False(manager.Get<PipeLayoutSystem>().didSolvePuzzle);
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(90, false)]
	public void OpeningTheValveFlowsThenReportsWhetherTheWaterReachedTheEnd(int pipeAngle, bool solved)
	{
		var manager = Board(new[] { pipeAngle });
		var results = new List<bool>();
		manager.Get<SolvePipeSystem>().completed.Connect(results.Add);
		manager.Get<ProcessPipeSwipeSystem>().solveTriggered = true;
		// The flow takes a quarter second a pipe (shrinking ones 0.3 s), then holds the outcome three seconds.
		for (int i = 0; i < 60 * 3; i++)
			manager.Step();
		Assert.Empty(results);
		for (int i = 0; i < 60 * 2; i++)
			manager.Step();
		Assert.Equal(new[] { solved }, results);
	}

	[Fact]
	public void OnlySwipedMousersCountAsMouserKills()
	{
		GameFixture.ResetEngine();
		var communicator = new GameObject("Communicator").AddComponent<SceneCommunicator>();
		var manager = new SystemManager().Add<ProcessInputSystem>().Add<ProcessSwipesSystem>().Add<ProcessPipeMouserSwipeSystem>().Initialize();
		var counted = new List<string>();
		communicator.mouserSwiped.Connect((by, n) => counted.Add(by));
		var swipes = manager.Get<ProcessSwipesSystem>();
		swipes.swipesTriggered.Add(new GameObject("Pipe").AddComponent<Swipeable>());
		swipes.swipesTriggered.Add(new GameObject("PipeMOUSER").AddComponent<Swipeable>());
		manager.Get<ProcessPipeMouserSwipeSystem>().Step();
		Assert.Equal(new[] { "Standard" }, counted);
	}
}
