/*
 * Tests the dojo in two ways. Some run it in the player from a scripted command list and check the
 * printed sound, scene and `look` lines and the profile saved in slot 1. Others build a few
 * systems in process and step them by hand. The ramp test flags each wave as ended before stepping
 * RampUpSliceAThonSystem, then reads the spawn pool. The miss test fills
 * DestroyOutOfBoundsSystem's destroyed list, steps EndSliceAThonSystem and reads which miss
 * crosses show Filled.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Bombe;
using UnityEngine;
using Xunit;

/// <summary>
/// The dojo: its menu (high scores, locks, lines, the way into each game and out) and the slice-a-thon played to its
/// third miss and back, in the player; the item pool's ramp and the miss rule they rest on.
/// </summary>
public class DojoTests
{
	/// <summary>A profile that has played the given levels once, each scored as given (0: no score).</summary>
	static PlayerRun WithPlayed(params (string level, int score)[] played)
	{
		// The callback edits the save before the run starts; both arrays are keyed by the ID that
		// GetLevelID returns for the level name.
		return PlayerRun.WithSave(save =>
		{
			foreach (var p in played)
			{
				// A play count of 1 marks a level as played; a score of 0 still shows as ScoreText
				// "0", which the menu test expects.
				save.playCount[save.GetLevelID(p.level)] = 1;
				save.highScore[save.GetLevelID(p.level)] = p.score;
			}
		});
	}

	[Fact]
	public void TheMenuShowsHighScoresOpensWhatTheStoryUnlockedAndLeavesOnEscape()
	{
		// First visit, only Level1-3 played: the slice-a-thon and pipes are open; a locked press only plays its line.
		string output = WithPlayed(("Level1-3", 0)).Run("--scene DojoSelectScene", "wait 2", "look",
			"click Canvas/PizzaButton", "wait 1", "click Canvas/HackingButton", "wait 9", "key Escape", "wait 6");
		Assert.DoesNotContain("[exception]", output);
		// The buttons appear in this order in `look`; only the slice-a-thon and pipes buttons
		// carry an Unlocked child, so pizza and hacking are locked after Level1-3 alone.
		Assert.Matches(@"SliceAThonButton \[button\]\s+Unlocked\s+Stats\s+ScoreText text=""0""\s+PipesButton \[button\]\s+Unlocked\s+Stats\s+ScoreText text=""0""\s+PizzaButton \[button\]\s+Stats\s+ScoreText text=""0""\s+HackingButton \[button\]\s+Stats", output);
		// Collects every sound and scene name in the order printed, joined by spaces.
		string lines = string.Join(" ", Regex.Matches(output, @"\[(?:sound|scene)\] (\S+)").Cast<Match>().Select(m => m.Groups[1].Value));
		// ModeSelect lines and click02 clicks are stripped, so the comparison covers only the
		// dojo's own lines, the locked presses' lines and the exit through LoadingScene.
		Assert.Equal("DojoSelectScene DojoMap_001 DojoMap_002 DojoMap_018 DojoMap_023 DojoMap_014 LoadingScene ModeSelectScene", Regex.Replace(lines, @" ModeSelect_\S+| click02", ""));

		// A return with a high score: the return lines, the score shown, and a press on pipes loads Level1-3.
		output = WithPlayed(("Level1-3", 0), ("DojoSelectScene", 0), ("DojoSliceAThon", 42)).Run("--scene DojoSelectScene",
			"wait 3", "look", "click Canvas/PipesButton", "wait 12");
		Assert.Contains("ScoreText text=\"42\"", output);
		Assert.Matches(@"DojoMap_011[\s\S]*DojoMap_012[\s\S]*click02\s+\[sound\] DojoMap_006[\s\S]*\[scene\] Level1-3", output);
	}

	[Fact]
	public void TheSliceAThonEndsOnTheThirdMissItsScoreSavedAndShownInTheMenu()
	{
		var run = WithPlayed(("Level1-3", 0));
		var commands = new List<string> { "wait 2", "click Canvas/SliceAThonButton", "wait 6" };
		for (int i = 1; i <= 16; i++)
		{
			// The modulo binds before the addition, so y stays within 200..599; for example i = 11
			// gives 407 % 400 = 7, so y = 207.
			int y = 200 + i * 37 % 400;
			commands.Add("swipe 50 " + y + " 980 " + (y + 40));
			commands.Add("wait 0.4");
		}
		// Forty half-second waits, each followed by a look, give about 20 s for misses to pile up
		// with no slicing.
		for (int i = 0; i < 40; i++)
			commands.AddRange(new[] { "wait 0.5", "look" });
		commands.AddRange(new[] { "click Canvas/PanelDojo/GoHomeButton", "wait 8", "look" });
		string output = run.Run("--scene DojoSelectScene", commands.ToArray());

		Assert.DoesNotContain("[exception]", output);
		// Each miss prints a running total with its own line; the third ends the game in
		// ResultsScene, and the flow then returns to the dojo menu.
		Assert.Matches(@"New total: 1\s+\[sound\] SliceathonGameplay_12\s+\[sound\] SFX/miss[\s\S]*New total: 2\s+\[sound\] SliceathonGameplay_13[\s\S]*New total: 3[\s\S]*SliceathonGameplay_14[\s\S]*\[scene\] ResultsScene[\s\S]*\[scene\] DojoSelectScene", output);
		Assert.Matches(@"X0\s+Filled\s+X1\s+Filled\s+X2\s+Filled", output);
		Assert.DoesNotContain("HUDTimer", output);
		// The score is read from the session summary and must match both the saved high score and
		// the menu's text.
		int score = int.Parse(Regex.Match(output, @"Session Information \[DojoSliceAThon\]\s+Score: (\d+)").Groups[1].Value);
		Assert.True(score > 0, output);
		Assert.Equal(score, run.Saved(1).GetHighScore("DojoSliceAThon"));
		// Only the text after the last DojoSelectScene load is searched, so the first visit's "0"
		// cannot satisfy this check.
		Assert.Contains("ScoreText text=\"" + score + "\"", output.Substring(output.LastIndexOf("[scene] DojoSelectScene")));
	}

	static ItemRecord Record(string id, SwipeType type = SwipeType.Standard)
	{
		var record = ScriptableObject.CreateInstance<ItemRecord>();
		record.id = id;
		record.type = type;
		return record;
	}

	[Fact]
	public void ThePoolAddsAreaEffectAt3GoesBackToCoreAt9AddsJuggleAt12BurstAt17AndAllAt25()
	{
		GameFixture.Start();
		var core = new[] { Record("mouser") };
		var spawn = new SpawnWaveSystem();
		var systems = new SystemManager().Add<SimulatePhysicsSystem>().Add(spawn)
			.Add(new RampUpSliceAThonSystem(core, new[] { Record("aoe") }, new[] { Record("juggle", SwipeType.Juggle) }, new[] { Record("burst") }))
			.Initialize();
		var ramp = systems.Get<RampUpSliceAThonSystem>();
		// The core records enter the spawn pool here; after that, the ramp only adds or removes
		// the other pools' records.
		foreach (var r in core)
			spawn.AddRecord(r);
		var pools = new Dictionary<int, string>();
		for (int wave = 1; wave <= 30; wave++)
		{
			// Setting waveEnded before each Step is what lets the ramp count a new wave.
			spawn.waveEnded = true;
			ramp.Step();
			pools[wave] = string.Join(" ", spawn.records.Select(r => r.id));
		}
		Assert.Equal("mouser", pools[2]);
		Assert.Equal("mouser aoe", pools[3]);
		Assert.Equal("mouser aoe", pools[8]);
		Assert.Equal("mouser", pools[9]);
		Assert.Equal("mouser juggle", pools[12]);
		Assert.Equal("mouser burst", pools[17]);
		// The order shows that burst stays first and aoe and juggle are appended after it at wave
		// 25.
		Assert.Equal("mouser burst aoe juggle", pools[25]);
		Assert.Equal("mouser burst aoe juggle", pools[30]);
	}

	/// <summary>A level holding only what EndSliceAThonSystem reads, its systems stepped by hand.</summary>
	class MissRig : LevelSystems
	{
		/// <summary>
		/// Set before the rig is added, because AddSystems hands it to EndSliceAThonSystem.
		/// </summary>
		public static MissUI ui;

		protected override void AddSystems()
		{
			systems.Add<SimulatePhysicsSystem>().Add<DestroyOutOfBoundsSystem>().Add<SoundSystem>().Add<ProcessInputSystem>()
				.Add<ProcessSwipesSystem>().Add<SpawnWaveSystem>().Add<SessionTrackingSystem>().Add(new EndSliceAThonSystem(ui));
		}
	}

	[Fact]
	public void OnlyItemsLeavingTheScreenAreMissesNotHazardsBombsPowerupsOrTheBalloonAndShake()
	{
		GameFixture.ResetEngine();
		Player.Build.MainCamera();
		MissRig.ui = Player.Build.Add<MissUI>("MissUI");
		// Builds the three crosses X0..X2, each with a Filled and an Empty child, which are the
		// paths filled() looks up.
		for (int i = 0; i < 3; i++)
		{
			var cross = Player.Build.Object("X" + i, MissRig.ui.transform);
			Player.Build.Object("Filled", cross.transform);
			Player.Build.Object("Empty", cross.transform);
		}
		Engine.Frame(1 / 60f);
		var rig = Player.Build.Add<MissRig>("Rig");
		// Items are put straight into this list rather than moved off screen; EndSliceAThonSystem
		// reads it on Step.
		var gone = rig.systems.Get<DestroyOutOfBoundsSystem>().destroyedSwipeables;
		var end = rig.systems.Get<EndSliceAThonSystem>();
		System.Func<string, SwipeType, Swipeable> item = (id, type) =>
		{
			var swipeable = new GameObject(id).AddComponent<Swipeable>();
			swipeable.itemMeta = Record(id, type);
			swipeable.type = type;
			return swipeable;
		};
		// Gives one letter per cross, x when its Filled child exists and o otherwise; two misses
		// give "xxo".
		System.Func<string> filled = () => string.Concat(Enumerable.Range(0, 3).Select(i => GameObject.Find("MissUI/X" + i + "/Filled") != null ? "x" : "o"));

		gone.AddRange(new[] { item("pizzaShake", SwipeType.Juggle), item("waterBalloon", SwipeType.Standard), item("bomb", SwipeType.SmokeBomb),
			item("kraang", SwipeType.IncomingHazard), item("leoPowerup", SwipeType.Powerup) });
		end.Step();
		Assert.Equal("ooo", filled());

		// Cleared so the next Step sees only the two new items; the Juggle footbot counts although
		// the Juggle pizzaShake did not, so the swipe type alone doesn't decide a miss.
		gone.Clear();
		gone.AddRange(new[] { item("mouser", SwipeType.Standard), item("footbot", SwipeType.Juggle) });
		end.Step();
		Assert.Equal("xxo", filled());
	}
}
