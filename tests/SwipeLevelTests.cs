using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The slicing levels: a round played in the player from the level's scene to the saved session and ResultsScene, and
/// the swipe, score and combo rules it rests on.
/// </summary>
public class SwipeLevelTests
{
	/// <summary>Strokes across the screen at several heights, half a second apart, then time for the round to end.</summary>
	static string[] Strokes(int count, float endWait)
	{
		var commands = new List<string> { "wait 2" };
		for (int i = 1; i <= count; i++)
		{
			int y = 200 + i * 37 % 400;
			commands.Add("swipe 50 " + y + " 980 " + (y + 40));
			commands.Add("wait 0.5");
			if (i == count / 2)
				commands.Add("look");
		}
		commands.Add("wait " + endWait);
		return commands.ToArray();
	}

	[Fact]
	public void Level11SwipesScoreAndTheRoundEndsAt30sWithTheSessionSaved()
	{
		var run = PlayerRun.WithPlayed("Level1-1");
		string output = run.Run("--scene Level1-1", Strokes(40, 15));

		Assert.DoesNotContain("[exception]", output);
		int shown = int.Parse(Regex.Match(output, "Score text=\"(-?\\d+)\"").Groups[1].Value);
		Assert.True(shown > 0, output);
		// The round is 30 s of game time: the clock says so when the session ends.
		float time = float.Parse(Regex.Match(output, "Time: ([\\d.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
		Assert.InRange(time, 30f, 40f);
		int exit = output.IndexOf("[sound] Level1-1Gameplay_153");
		Assert.True(exit > 0 && exit < output.IndexOf("[scene] ResultsScene"), output);

		var saved = run.Saved(1);
		Assert.Equal(2, saved.GetPlayCount("Level1-1"));
		int score = int.Parse(Regex.Match(output, "Score: (-?\\d+)").Groups[1].Value);
		Assert.True(score >= shown);
		Assert.Equal(score, saved.GetHighScore("Level1-1"));
		Assert.True(saved.HasRatingInSlot("Level1-1", 0));
		Assert.Equal(score >= 20, saved.HasRatingInSlot("Level1-1", 1));
	}

	[Theory]
	[InlineData("Level1-2", null)]
	[InlineData("Level1-4", null)]
	[InlineData("Level2-1", null)]
	[InlineData("Level2-2", null)]
	[InlineData("Level2-4", null)]
	[InlineData("Level3-1", null)]
	// The kraang orbs rise into view: one sliced after half time plays the level's line.
	[InlineData("Level3-2", "[sound] Level3-2Gameplay_7")]
	public void EachSwipeLevelStartsSlicesAndEndsInResults(string level, string line)
	{
		var run = PlayerRun.WithPlayed(level);
		string output = run.Run("--scene " + level, Strokes(60, 40));

		Assert.DoesNotContain("[exception]", output);
		Assert.Contains("Starting session: " + level, output);
		Assert.Contains("[scene] ResultsScene", output);
		var saved = run.Saved(1);
		Assert.Equal(2, saved.GetPlayCount(level));
		Assert.True(saved.GetHighScore(level) > 0, output);
		if (line != null)
			PlayerRun.InOrder(output, line, "[scene] ResultsScene");
	}

	/// <summary>A Main Camera and the input, swipe, combo and score systems, stepped by hand.</summary>
	class Rig
	{
		public readonly SystemManager systems;
		public readonly ProcessInputSystem input;
		public readonly ProcessComboSystem combo;
		public readonly ProcessScoreSystem score;
		readonly ProcessSwipesSystem _swipes;

		public Rig()
		{
			GameFixture.ResetEngine();
			Player.Build.MainCamera();
			systems = new SystemManager().Add<ProcessInputSystem>().Add<ProcessSwipesSystem>().Add<ProcessComboSystem>().Add<ProcessScoreSystem>().Initialize();
			systems.stepDeltaTime = 0.02f;
			input = systems.Get<ProcessInputSystem>();
			_swipes = systems.Get<ProcessSwipesSystem>();
			combo = systems.Get<ProcessComboSystem>();
			score = systems.Get<ProcessScoreSystem>();
		}

		public Swipeable Item(float x, float y, SwipeType type = SwipeType.Standard, int swipes = 1)
		{
			var go = new GameObject("item");
			go.transform.position = new Vector3(x, y, 0);
			var item = go.AddComponent<Swipeable>();
			item.collider = go.AddComponent<BoxCollider>();
			item.type = type;
			item.numSwipes = swipes;
			_swipes.AddItem(item);
			return item;
		}

		/// <summary>A finger down at each x in turn (one sample a step) at height y; endCombo as seen on each step.</summary>
		public List<bool> Stroke(float y, params float[] xs)
		{
			var ends = new List<bool>();
			foreach (float x in xs)
			{
				input.AddInput(x, y, 1);
				systems.Step();
				ends.Add(combo.endCombo);
			}
			input.AddInput(xs[xs.Length - 1], y, 0);
			systems.Step();
			ends.Add(combo.endCombo);
			return ends;
		}
	}

	[Fact]
	public void AStrokeSlicesAnItemItEntersOnceAndATapOrAMissDoesNot()
	{
		var rig = new Rig();
		var item = rig.Item(0, 0);
		var juggle = rig.Item(3, 0, SwipeType.Juggle, 3);

		rig.Stroke(0, 0);
		rig.Stroke(2, -4, -2, 0, 2, 4);
		Assert.Equal(1, item.numSwipes);

		// The stroke stays inside the juggled item over several steps: it takes one swipe.
		rig.Stroke(0, -1, 0.5f, 2.8f, 3.1f, 3.3f);
		Assert.Equal(0, item.numSwipes);
		Assert.Equal(2, juggle.numSwipes);
	}

	[Fact]
	public void ItemsScoreOneBombsCostThreeTimesTheMultiplierAndAComboAddsItsExtraHits()
	{
		var rig = new Rig();
		rig.Item(-2, 0);
		rig.Item(0, 0);
		rig.Item(2, 0);
		rig.Stroke(0, -4, -1, 1, 4);
		Assert.Equal(3 + 2, rig.score.score);

		rig.Item(0, 2, SwipeType.SmokeBomb);
		rig.Stroke(2, -2, 2);
		Assert.Equal(5 - 3, rig.score.score);

		rig.score.multiplier = 3;
		rig.Item(0, -2);
		rig.Stroke(-2, -2, 2);
		Assert.Equal(2 + 3, rig.score.score);
	}

	[Fact]
	public void AComboIsTheHitsOfOneStrokeAndEndsOnReleaseWithoutBombs()
	{
		var rig = new Rig();
		rig.Item(-3, 0);
		rig.Item(0, 0);
		rig.Item(1.5f, 0, SwipeType.SmokeBomb);
		rig.Item(3, 0);
		var ends = rig.Stroke(0, -4, -1, 1, 4);
		Assert.Equal(new[] { false, false, false, false, true }, ends);
		Assert.Equal(2, rig.combo.comboTotal);
		rig.systems.Step();
		Assert.Equal(0, rig.combo.comboTotal);
		Assert.False(rig.combo.endCombo);

		rig.Item(0, 2, SwipeType.SmokeBomb);
		Assert.DoesNotContain(true, rig.Stroke(2, -2, 2));

		rig.Item(0, -2);
		Assert.Equal(new[] { false, false, true }, rig.Stroke(-2, -2, 2));
		Assert.Equal(0, rig.combo.comboTotal);
	}
}
