using System.Collections.Generic;
using System.IO;
using LANNEVAN.Sound;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	/// <summary>
	/// Level3-3, the hacking level (story and dojo): the Main Camera with the main game's SndMan and HackingLevelSystems
	/// (disabled until the tutorial hands over or skips itself) and HackingTutorialSystems with a SndMan of its own
	/// (both set up their sounds in Awake, under the same ids); their BoardRoundManifests (the tutorial, standard and
	/// dojo puzzles), the board prefabs of four, six and eight buttons for sequences of two to four symbols, the
	/// "hackingSaucer" ItemRecord; CanvasOverlay with btnPause, ScoreUIHacking and the tutorial's hand; the forcefield
	/// clip. (TutorialHandResource and TimerTextDojoPrefab are registered by Pizza and Pipes.)
	/// </summary>
	public static class Hacking
	{
		static readonly HackingLogic.SShape[] Shapes = (HackingLogic.SShape[])System.Enum.GetValues(typeof(HackingLogic.SShape));
		static readonly HackingLogic.SColor[] Colors = (HackingLogic.SColor[])System.Enum.GetValues(typeof(HackingLogic.SColor));

		public static void Register()
		{
			Engine.RegisterScene("Level3-3", Build);
			Engine.RegisterResource("SFX/kraang_forcefield_shutdown", new AudioClip("SFX/kraang_forcefield_shutdown", 1f));
		}

		static void Build()
		{
			Boot.LoadLocale();
			var camera = Player.Build.MainCamera();
			var sounds = camera.gameObject.AddComponent<SndMan>();
			var tutorialSounds = camera.gameObject.AddComponent<SndMan>();

			var canvas = Player.Build.CanvasOverlay();

			var tiles = Tiles();
			var userButton = UserButton();
			var four = Boards(4, tiles, userButton);
			var six = Boards(6, tiles, userButton);
			var eight = Boards(8, tiles, userButton);
			var saucers = new[] { Saucer() };

			var level = camera.gameObject.AddComponent<HackingLevelSystems>();
			level.enabled = false;
			level.sounds = sounds;
			level.standardPuzzles = Manifest("standardPuzzles",
				Round(1, 2, 4, "ABA, AAB, ABB", ""), Round(2, 3, 6, "ABAB, AABB, ABBA", ""), Round(3, 3, 8, "ABCA, ABAC, AABC", ""));
			// The dojo's rounds tighten the 45 s clock as the player loops around them.
			level.dojoPuzzles = Manifest("dojoPuzzles",
				Round(1, 2, 4, "ABA, AAB, ABB", "45, 30"), Round(2, 3, 6, "ABAB, AABB, ABBA", "40, 25"), Round(3, 3, 8, "ABCA, ABAC, AABC", "35, 20"));
			level.fourButtonBoards = four;
			level.sixButtonBoards = six;
			level.eightButtonBoards = eight;
			level.saucers = saucers;

			var handObject = Player.Build.Object("TutorialHand", canvas.transform, typeof(RectTransform), typeof(Image));
			handObject.SetActive(false);

			var tutorial = camera.gameObject.AddComponent<HackingTutorialSystems>();
			tutorial.sounds = tutorialSounds;
			tutorial.levelName = "Level3-3";
			tutorial.mainGame = level;
			tutorial.tutorialPuzzle = Manifest("tutorialPuzzle", Round(1, 1, 4, "AB", ""));
			tutorial.fourButtonBoards = four;
			tutorial.sixButtonBoards = six;
			tutorial.eightButtonBoards = eight;
			tutorial.saucers = saucers;
			tutorial.playback = Stroke();
			tutorial.tutorialHand = handObject;

			var score = Player.Build.Object("ScoreUIHacking", canvas.transform, typeof(RectTransform)).AddComponent<ScoreUIHacking>();
			score.systems = level;
			score.m_reactionManifest = Reactions();
			Player.Build.Text("Score", score.transform, "0");
			Player.Build.Add<Image>("Portrait", score.transform).gameObject.AddComponent<PortraitReaction>().m_sndMan = sounds;
		}

		/// <summary>A puzzle: its colors, the slots the player fills (the symbols before them are shown filled in), buttons, patterns.</summary>
		static BoardRound Round(int colors, int toFill, int buttons, string patterns, string dojoTimeAdjust)
		{
			return new BoardRound { numColors = colors, numSpacesToFill = toFill, numOptions = buttons, patterns = patterns, dojoTimeAdjust = dojoTimeAdjust };
		}

		static BoardRoundManifest Manifest(string name, params BoardRound[] rounds)
		{
			var manifest = ScriptableObject.CreateInstance<BoardRoundManifest>();
			manifest.name = name;
			manifest.rounds = new List<BoardRound>(rounds);
			return manifest;
		}

		/// <summary>A sprite per symbol, named by its color and shape as the pattern is spoken ("BlueCircle").</summary>
		static HackingTileManifest Tiles()
		{
			var tiles = ScriptableObject.CreateInstance<HackingTileManifest>();
			var symbols = new List<HackingLogic.Symbol>();
			var sprites = new List<Sprite>();
			foreach (var color in Colors)
				foreach (var shape in Shapes)
				{
					symbols.Add(new HackingLogic.Symbol { shape = shape, color = color });
					var sprite = Resources.Load<Sprite>("Hacking/" + color + shape);
					sprite.name = color.ToString() + shape;
					sprites.Add(sprite);
				}
			tiles.symbols = symbols.ToArray();
			tiles.sprites = sprites.ToArray();
			return tiles;
		}

		/// <summary>The board's button: its symbol image "Shape" over the "BG", with the states the view plays.</summary>
		static GameObject UserButton()
		{
			var button = Engine.Prefab("BoardButton");
			button.AddComponent<RectTransform>();
			button.AddComponent<Image>();
			button.AddComponent<Button>();
			button.AddComponent<Animator>();
			button.AddComponent<SymbolName>();
			Player.Build.Object("Shape", button.transform, typeof(RectTransform), typeof(Image));
			Player.Build.Object("BG", button.transform, typeof(RectTransform), typeof(Image));
			return button;
		}

		/// <summary>The boards of one button count, for sequences of 2, 3 and 4 symbols (the generator's index + 2).</summary>
		static GameObject[] Boards(int buttons, HackingTileManifest tiles, GameObject userButton)
		{
			var boards = new GameObject[3];
			for (int i = 0; i < boards.Length; i++)
			{
				int length = i + 2;
				var board = Engine.Prefab("HackingBoard" + buttons + "x" + length);
				board.AddComponent<RectTransform>();
				board.AddComponent<Animator>();
				var view = board.AddComponent<HackingBoardView>();
				view.tileSprites = tiles;
				view.userButtonPrefab = userButton;
				var panel = Player.Build.Object("HackingUIPanel", board.transform, typeof(RectTransform));
				var grid = Player.Build.Object("Buttons", panel.transform, typeof(RectTransform));
				for (int b = 0; b < buttons; b++)
					Placeholder(grid.transform, new Vector2(-180 + b % 4 * 120, -120 - b / 4 * 120));
				// The three rows sit side by side: the two examples, then the player's.
				var sequence = Player.Build.Object("Sequence", panel.transform, typeof(RectTransform));
				string[] rows = { "Example1", "Example2", "UserSequence" };
				for (int r = 0; r < rows.Length; r++)
				{
					var row = Player.Build.Object(rows[r], sequence.transform, typeof(RectTransform));
					for (int s = 0; s < length; s++)
						Placeholder(row.transform, new Vector2(-420 + (r * length + s) * 70, 120));
				}
				var timer = Player.Build.Object("Timer", panel.transform, typeof(RectTransform));
				Player.Build.Add<Image>("Fill", timer.transform);
				boards[i] = board;
			}
			return boards;
		}

		static void Placeholder(Transform parent, Vector2 position)
		{
			var rect = Player.Build.Object("Placeholder", parent, typeof(RectTransform)).GetComponent<RectTransform>();
			rect.sizeDelta = new Vector2(60, 60);
			rect.anchoredPosition = position;
		}

		/// <summary>The saucer: a Saucer with its Spine animation and collider; sliced, two halves that fall.</summary>
		static ItemRecord Saucer()
		{
			var record = ScriptableObject.CreateInstance<ItemRecord>();
			record.name = record.id = "hackingSaucer";
			record.type = SwipeType.Standard;
			record.startResource = SwipeLevels.Piece("hackingSaucer", 2.4f);
			var saucer = record.startResource.AddComponent<Saucer>();
			saucer.shieldDownSprite = Resources.Load<Sprite>("hackingSaucerNoShields");
			var spine = record.startResource.AddComponent<SkeletonAnimation>();
			spine.animationName = "Idle";
			spine.loop = true;
			record.destructResource = Engine.Prefab("hackingSaucerSliced");
			SwipeLevels.Halves(record.destructResource, "hackingSaucer", 1.2f);
			return record;
		}

		/// <summary>
		/// The tutorial's recorded input (frame, x, y, state records): once the shields are down, a finger across the
		/// three saucers, at their height after they fly in, then lifted.
		/// </summary>
		static TextAsset Stroke()
		{
			var stream = new MemoryStream();
			var writer = new BinaryWriter(stream);
			for (int i = 0; i <= 20; i++)
			{
				writer.Write(60 + i);
				writer.Write(-7f + i * 0.7f);
				writer.Write(1.2f);
				writer.Write(i < 20 ? ProcessInputState.Press : ProcessInputState.Release);
			}
			writer.Flush();
			return new TextAsset(stream.ToArray());
		}

		/// <summary>Donnie's portrait reacts to the intro; a cameo pops in on a slice with the shields down.</summary>
		static TurtleReactionManifest Reactions()
		{
			return Player.Build.Reactions(CameoTurtle.Donnie,
				new TurtleReactionData { voFile = "intro1", reaction = TurtleReaction.Happy, reactionType = TurtleReactionType.Portrait },
				new TurtleReactionData { voFile = "slashedShieldsDown1", reaction = TurtleReaction.Battle, reactionType = TurtleReactionType.Cameo, cameoTurtle = CameoTurtle.Raph });
		}
	}

	/// <summary>
	/// Names a board button or sequence slot after the symbol it shows (its "Shape" sprite, "Empty" while hidden), so
	/// that `look` shows the board as a player sees it and `click` can press a button by its symbol.
	/// </summary>
	public class SymbolName : MonoBehaviour
	{
		Image _shape;

		void LateUpdate()
		{
			if (_shape == null)
				_shape = transform.Find("Shape").GetComponent<Image>();
			name = _shape.sprite != null && _shape.color.a > 0f ? _shape.sprite.name : "Empty";
		}
	}
}
