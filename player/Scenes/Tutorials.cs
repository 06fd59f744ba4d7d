using System;
using System.Collections.Generic;
using System.IO;
using LANNEVAN.Sound;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// What the slicing levels add to SwipeLevels' objects. The first-play tutorials (Level1-1, 1-2, 1-4, 2-2, 3-1, 3-4):
	/// a "Tutorial" object with its own SndMan (and LoadLevel12TutorialSounds for Level1-2) and the level's
	/// TutorialSwipeSystems, the level's own systems disabled until it hands over. Each TutorialRecord is the same shape
	/// with the level's lines and items: a title card, the intro lines, a demonstration wave that the recorded input
	/// (StreamingAssets/SwipeTutorial.bytes, or the level's own recording in the data folder) slices with the tutorial
	/// hand, the "try" line, then one item frozen in the air under a swipe prompt until the player's own swipe cuts it
	/// (the player's input is held until then) or the prompt closes after its time, then the closing lines. The player's
	/// --record ticks the tutorial's recordMode: the player's own input in the demonstration is written to the data
	/// folder's LEVELTutorial.bytes, played back as the demonstration from then on. Level3-4: the PortalObject (its Animator states Portal_100 to Portal_20, each running
	/// SetPortalAnimationState) and the "powerCell" item that the waves after the timer throw.
	/// </summary>
	public static class Tutorials
	{
		/// <summary>
		/// The lines before the demonstration, the line that asks the player to try, the closing lines, the items: the
		/// frozen one, then the wave's where the wave (a HorizontalWave, Standard items only) needs another.
		/// </summary>
		static readonly Dictionary<string, string[][]> _scripts = new Dictionary<string, string[][]>
		{
			{ "Level1-1", new[] { new[] { "tutorial_intro", "tutorial_intro3" }, new[] { "tutorial_youtry" }, new[] { "tutorial_yougotit", "tutorial_combo", "tutorial_end" }, new[] { "mouser" } } },
			{ "Level1-2", new[] { new[] { "intro", "watchGreenOrbs" }, new[] { "sliceGreenOrbs" }, new[] { "smokeBomb", "end" }, new[] { "mouser" } } },
			{ "Level1-4", new[] { new[] { "tutorial_intro", "tutorial_intro2", "tutorial_tuthand1", "tutorial_tuthand2" }, new[] { "tutorial_demonstrate" }, new[] { "tutorial_success" }, new[] { "waterBalloon" } } },
			{ "Level2-2", new[] { new[] { "tutorial_intro", "tutorial_intro2", "tutorial_intro3" }, new[] { "tutorial_youtry" }, new[] { "tutorial_encourage1" }, new[] { "footbot", "mouser" } } },
			{ "Level3-1", new[] { new[] { "tutorial_intro", "tutorial_tuthand" }, new[] { "tutorial_demonstrate" }, new[] { "tutorial_success" }, new[] { "crate" } } },
			{ "Level3-4", new[] { new[] { "tutorial_intro", "tutorial_tuthand1", "tutorial_tuthand2" }, new[] { "tutorial_demonstrate" }, new[] { "tutorial_success", "tutorial_outro" }, new[] { "kraang" } } },
		};

		static readonly Dictionary<string, Type> _classes = new Dictionary<string, Type>
		{
			{ "Level1-1", typeof(Level11Tutorial) }, { "Level1-2", typeof(TutorialSwipeSystems) }, { "Level1-4", typeof(Level14Tutorial) },
			{ "Level2-2", typeof(Level22Tutorial) }, { "Level3-1", typeof(Level31Tutorial) }, { "Level3-4", typeof(Level34Tutorial) },
		};

		static GameObject _prompt, _card;

		/// <summary>Adds the level's tutorial, and Level3-4's portal, to the objects SwipeLevels built.</summary>
		public static void Add(string scene, SwipeLevelSystems level)
		{
			if (scene == "Level3-4")
				Portal(level);
			Type type;
			if (!_classes.TryGetValue(scene, out type))
				return;

			var go = Player.Build.Object("Tutorial");
			go.AddComponent<SndMan>();
			if (scene == "Level1-2")
				go.AddComponent<LoadLevel12TutorialSounds>();
			var tutorial = (TutorialSwipeSystems)go.AddComponent(type);
			tutorial.levelName = scene;
			tutorial.mainGame = level;
			tutorial.characterUI = level.characterUI;
			level.enabled = false;

			string recording = Path.Combine(Application.persistentDataPath, scene + "Tutorial.bytes");
			tutorial.recordMode = Session.RecordMode;
			tutorial.writePath = recording;
			string file = File.Exists(recording) ? recording : Path.Combine(Application.streamingAssetsPath, "SwipeTutorial.bytes");
			tutorial.tutorial = Record(scene, File.ReadAllBytes(file));
		}

		/// <summary>
		/// The record: frames are fixed steps of the tutorial's clock, which stops while a line holds the timeline.
		/// The recorded input and the hand run only in the demonstration, through the wave before the "try" line (held
		/// before and after it, and so is its recording); the player's input is held until the prompt.
		/// </summary>
		static TutorialRecord Record(string scene, byte[] input)
		{
			var script = _scripts[scene];
			var item = SwipeLevels.Item(script[3][0]);
			var record = ScriptableObject.CreateInstance<TutorialRecord>();
			record.name = scene + "Tutorial";
			record.playbackDataFile = new TextAsset(input);
			int frame = 1;
			Action<PlaybackAction, int> at = (action, wait) => { frame += wait; action.frame = frame; record.actions.Add(action); };

			at(Hold(true), 0);
			at(HoldPlayer(true), 1);
			at(new PlayAnimationAction { m_prefab = Card(), m_animation = "Show", m_position = new Vector3(0, 2, 0) }, 1);
			foreach (var line in script[0])
				at(new PlaySoundAction { soundID = line }, 1);
			at(new SpawnWaveAction { item = SwipeLevels.Item(script[3][script[3].Length - 1]), numItems = 3 }, 1);
			at(Hold(false), 1);
			at(Hold(true), 178);
			at(new SpawnAction { item = item }, 1);
			at(new PlaySoundAction { soundID = script[1][0], lockPlayback = false }, 60);
			at(new CreatePrefabAction { prefab = Prompt(), m_startPosition = new Vector3(0, -3, 0) }, 1);
			at(HoldPlayer(false), 1);
			// The item hangs in the air, the timeline waits: the player's swipe (ProcessSuccessfulSwipeSystem) or the
			// prompt closing (AutoCloseGeneratedPrefab) lets both go on, and GeneratedPrefabSystem resumes them again a
			// step after the prompt is gone; the first closing line comes after that, so that its hold stands.
			at(new PausePlaybackAction(), 1);
			for (int i = 0; i < script[2].Length; i++)
				at(new PlaySoundAction { soundID = script[2][i] }, i == 0 ? 30 : 1);
			// The last action waits for the halves to fall away before the hand-over.
			at(new PausePlaybackAction { pause = false, tutorial = false }, 150);
			return record;
		}

		/// <summary>Holds (or lets go) the recorded input, its recording and the hand, leaving the timeline and physics.</summary>
		static PausePlaybackAction Hold(bool hold)
		{
			return new PausePlaybackAction { pause = hold, tutorial = false, physics = false, inputPlayback = true, inputRecording = true, playbackHand = true };
		}

		/// <summary>Holds (or lets go) the player's input; with --record it is what is recorded, so it is never held.</summary>
		static PausePlaybackAction HoldPlayer(bool hold)
		{
			return new PausePlaybackAction { pause = hold, tutorial = false, physics = false, userInput = !Session.RecordMode };
		}

		/// <summary>The swipe prompt: gone on the first swipe, or after ten seconds.</summary>
		static GameObject Prompt()
		{
			if (_prompt == null)
			{
				_prompt = Engine.Prefab("SwipePrompt");
				_prompt.AddComponent<SpriteRenderer>();
				_prompt.AddComponent<DeleteOnSwipe>();
				_prompt.AddComponent<AutoCloseGeneratedPrefab>().timeToDisplay = 10;
			}
			return _prompt;
		}

		/// <summary>The title card, played once and removed.</summary>
		static GameObject Card()
		{
			if (_card == null)
			{
				_card = Engine.Prefab("TutorialCard");
				_card.AddComponent<SpriteRenderer>();
				_card.AddComponent<Animator>();
			}
			return _card;
		}

		/// <summary>
		/// The portal fills a step for each power cell sliced (portalDirection 1) and drains one for each that gets away
		/// (-1); its last state, Portal_20, ends the round.
		/// </summary>
		static void Portal(SwipeLevelSystems level)
		{
			var cell = SwipeLevels.Item("powerCell");
			cell.type = SwipeType.PowerCell;
			// On the halves: the shell they leave is destroyed before it would start.
			foreach (Transform half in cell.destructResource.transform)
				if (half.GetComponent<PowerCellSliced>() == null)
					half.gameObject.AddComponent<PowerCellSliced>();
			var items = new List<ItemRecord>(level.startingSwipeables) { cell };
			level.startingSwipeables = items.ToArray();

			var portal = Player.Build.Object("PortalObject");
			portal.transform.position = new Vector3(0, 2, 5);
			portal.AddComponent<SpriteRenderer>();
			portal.AddComponent<PortalObject>();
			var animator = portal.AddComponent<Animator>();
			string[] states = { "Portal_100", "Portal_80", "Portal_60", "Portal_40", "Portal_20" };
			animator.defaultState = states[0];
			for (int i = 0; i < states.Length; i++)
			{
				animator.AddBehaviour(states[i], typeof(SetPortalAnimationState));
				if (i + 1 < states.Length)
					animator.AddTransition(states[i], "portalDirection", 1, states[i + 1]);
				if (i > 0 && i + 1 < states.Length)
					animator.AddTransition(states[i], "portalDirection", -1, states[i - 1]);
			}
		}
	}
}
