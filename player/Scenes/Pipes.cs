using System;
using System.IO;
using LANNEVAN.Sound;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	/// <summary>
	/// Level1-3, the pipe puzzle: StartupLogic (AdditiveLoadPipes with its scene names, sound sources and the
	/// TransitionAnimator; SndMan; AdditivePipeLogicLevelSystems), CanvasOverlay with btnPause, Transition (Success,
	/// Fail, Spinner) and ScoreUI (its Text counts solved puzzles through PipeScoreController). The puzzle scenes it
	/// loads additively: "PipeSystem" (the Main Camera, SndMan and the puzzle's systems) and the pipes on a grid of
	/// 2-unit cells, the valve (cell -3,0) opening right. A layout is the way out of the valve and of each pipe after it
	/// (R, L, U, D); the last leads into the end pipe. Each pipe has two states, the one that joins its neighbours
	/// first, so turning every scrambled pipe once solves any puzzle. A pipe shows its openings as its Text.
	/// </summary>
	public static class Pipes
	{
		public static readonly string[] Tutorials = { "PipeScene_Tutorial_01", "PipeScene_Tutorial_02" };
		public static readonly string[] Puzzles =
		{
			"PipeScene_Easy_01", "PipeScene_Easy_02", "PipeScene_Easy_03",
			"PipeScene_Medium_01", "PipeScene_Medium_02", "PipeScene_Medium_03",
			"PipeScene_Hard_01", "PipeScene_Hard_02", "PipeScene_Hard_03",
		};

		static PipeSize _straight, _elbow;

		public static void Register()
		{
			Engine.RegisterScene("Level1-3", Build);
			Puzzle(Tutorials[0], typeof(PipeLevelTutorialSystems), "RRR");
			Puzzle(Tutorials[1], typeof(PipeLevelTutorial2Systems), "RURDR");
			Puzzle(Puzzles[0], typeof(PipeLevelSystems), "RRURRDR");
			Puzzle(Puzzles[1], typeof(PipeLevelSystems), "RDRRURR");
			Puzzle(Puzzles[2], typeof(PipeLevelSystems), "RURRDDRR");
			Puzzle(Puzzles[3], typeof(PipeLevelSystems), "RDDRRUURR", -1, -1, 1, -1);
			Puzzle(Puzzles[4], typeof(PipeLevelSystems), "RURRDDRUR", -1, 0, -1, -1);
			Puzzle(Puzzles[5], typeof(PipeLevelSystems), "RDRURDRUR", -1, 1, 0, 1);
			Puzzle(Puzzles[6], typeof(PipeLevelSystems), "RURRDDDRUUR", -1, 0, -1, -1);
			Puzzle(Puzzles[7], typeof(PipeLevelSystems), "RDDRURURRDR", 1, -1, -1, 0);
			Puzzle(Puzzles[8], typeof(PipeLevelSystems), "RRDDRUURDDRR", -2, -1, 2, 0);

			_straight = Size("Straight", new Vector3(-1, 0, 0), new Vector3(1, 0, 0));
			_elbow = Size("Elbow", new Vector3(-1, 0, 0), new Vector3(0, 1, 0));

			var particle = Engine.Prefab("PipeParticleHint");
			particle.AddComponent<ParticleSystem>();
			particle.AddComponent<DestroyAfterDelay>().m_delay = 2;
			Engine.RegisterResource("PipeParticleHint", particle);
			var hand = Engine.Prefab("PipeHintHandAutoDelete");
			hand.AddComponent<SpriteRenderer>();
			hand.AddComponent<DestroyAfterDelay>().m_delay = 2;
			Engine.RegisterResource("PipeHintHandAutoDelete", hand);

			var dojoTimer = Engine.Prefab("TimerTextDojoPrefab");
			dojoTimer.AddComponent<RectTransform>();
			dojoTimer.AddComponent<CanvasGroup>();
			Player.Build.Add<Image>("Fill", dojoTimer.transform).fillAmount = 0;
			Engine.RegisterResource("TimerTextDojoPrefab", dojoTimer);
		}

		static void Build()
		{
			Boot.LoadLocale();
			var logic = Player.Build.Object("StartupLogic");
			// First, so its Awake makes the Communicator that the level systems look up in theirs.
			var loader = logic.AddComponent<AdditiveLoadPipes>();
			loader.tutorialLevels = Tutorials;
			loader.pipeLevels = Puzzles;
			loader.enableDistractorID = new int[0];
			loader.m_sfxRotate = Sfx(logic, "SFX/PipeRotate");
			loader.m_sfxWaterFlow = Sfx(logic, "SFX/PipeWaterFlow");
			loader.m_sfxWaterFlow.loop = true;
			loader.m_sfxHexCover = Sfx(logic, "SFX/PipeHexCover");
			loader.m_sfxHexReveal = Sfx(logic, "SFX/PipeHexReveal");
			loader.m_sfxPipeWin = Sfx(logic, "SFX/PipeWin");
			loader.m_sfxPipeFail = Sfx(logic, "SFX/PipeFail");
			loader.m_sfxValveSpin = Sfx(logic, "SFX/PipeValveSpin");
			logic.AddComponent<SndMan>().defaultChannel = "vo";
			logic.AddComponent<AdditivePipeLogicLevelSystems>();

			var canvas = Player.Build.CanvasOverlay();

			var transition = Player.Build.Object("Transition", canvas.transform, typeof(RectTransform), typeof(Animator));
			foreach (var child in new[] { "Success", "Fail", "Spinner" })
				Player.Build.Add<Image>(child, transition.transform);
			loader.m_transitionAnimator = transition.AddComponent<TransitionAnimator>();

			var scoreUI = Player.Build.Object("ScoreUI", canvas.transform, typeof(RectTransform)).AddComponent<ScoreUI>();
			scoreUI.systems = logic.GetComponent<AdditivePipeLogicLevelSystems>();
			scoreUI.m_reactionManifest = Player.Build.Reactions(CameoTurtle.Raph,
				new TurtleReactionData { voFile = "gameplay_humorous", reaction = TurtleReaction.Silly, reactionType = TurtleReactionType.Cameo, cameoTurtle = CameoTurtle.Donnie });
			Player.Build.Text("Score", scoreUI.transform, "0").gameObject.AddComponent<PipeScoreController>();
		}

		static AudioSource Sfx(GameObject parent, string clip)
		{
			var source = Player.Build.Add<AudioSource>(clip.Substring(4), parent.transform);
			source.clip = new AudioClip(clip, 1f);
			source.playOnAwake = false;
			return source;
		}

		static PipeSize Size(string name, Vector3 start, Vector3 end)
		{
			var size = ScriptableObject.CreateInstance<PipeSize>();
			size.name = name;
			size.start = start;
			size.end = end;
			return size;
		}

		static void Puzzle(string scene, Type systemsType, string path, params int[] distractorCells)
		{
			Engine.RegisterScene(scene, () => BuildPuzzle(scene, systemsType, path, distractorCells));
		}

		static void BuildPuzzle(string scene, Type systemsType, string path, int[] distractorCells)
		{
			var camera = Player.Build.MainCamera();
			camera.name = "PipeSystem";
			camera.gameObject.AddComponent<SndMan>().defaultChannel = "vo";
			var systems = (LevelSystems)camera.gameObject.AddComponent(systemsType);
			var board = Player.Build.Object("Pipes").transform;

			var cell = new Vector2(-3, 0);
			var valve = Node(board, cell, _straight, new[] { Angle(_straight, 'L', path[0]) });
			valve.name = "Valve";
			for (int i = 1; i < path.Length; i++)
			{
				char from = Opposite(path[i - 1]);
				cell += Step(path[i - 1]);
				var size = from == Opposite(path[i]) ? _straight : _elbow;
				int angle = Angle(size, from, path[i]);
				var pipe = Node(board, cell, size, new[] { angle, (angle + 90) % 360 });
				if (i == 2)
				{
					// The mouser sits in the second pipe: water flowing through sweeps it away, as can a swipe.
					var mouser = Player.Build.Object("PipeMOUSER", pipe.transform);
					mouser.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.5f);
					mouser.AddComponent<Swipeable>().engine = systems;
				}
			}
			cell += Step(path[path.Length - 1]);
			var end = Node(board, cell, _straight, new[] { Angle(_straight, Opposite(path[path.Length - 1]), path[path.Length - 1]) });
			end.name = "End";
			for (int i = 0; i + 1 < distractorCells.Length; i += 2)
			{
				var distractor = Node(board, new Vector2(distractorCells[i], distractorCells[i + 1]), _elbow, new[] { 0, 90, 180, 270 });
				distractor.m_distractorID = i / 2;
				distractor.distractorEnabled = false;
			}

			if (systems is PipeLevelSystems level)
			{
				level.startingPipe = valve;
				level.endPipe = end;
			}
			else if (systems is PipeLevelTutorialSystems tutorial)
			{
				tutorial.startingPipe = valve;
				tutorial.endPipe = end;
				string file = Path.Combine(Application.streamingAssetsPath, scene + ".bytes");
				if (File.Exists(file))
					tutorial.playbackFile = new TextAsset(File.ReadAllBytes(file));
			}
			else if (systems is PipeLevelTutorial2Systems tutorial2)
			{
				tutorial2.startingPipe = valve;
				tutorial2.endPipe = end;
			}
		}

		/// <summary>A pipe in its cell: collider, animator (its flow), the spouts shown where water spills; shown when the
		/// puzzle runs without Level1-3 (which picks the distractors to show).</summary>
		static PipeNode Node(Transform board, Vector2 cell, PipeSize size, int[] states)
		{
			var go = Player.Build.Object("Pipe " + cell.x + "," + cell.y, board);
			go.transform.position = new Vector3(cell.x * 2, cell.y * 2, 0);
			go.AddComponent<BoxCollider>().size = new Vector3(1.8f, 1.8f, 0.5f);
			go.AddComponent<Animator>();
			go.AddComponent<Text>();
			go.AddComponent<PipeShape>();
			Player.Build.Object("Spout_Start", go.transform).SetActive(false);
			Player.Build.Object("Spout_End", go.transform).SetActive(false);
			var node = go.AddComponent<PipeNode>();
			node.pipeSize = size;
			node.states = states;
			node.distractorEnabled = true;
			return node;
		}

		/// <summary>The z angle at which the pipe opens to both sides.</summary>
		static int Angle(PipeSize size, char a, char b)
		{
			for (int angle = 0; angle < 360; angle += 90)
			{
				var rotation = Quaternion.Euler(0, 0, angle);
				string open = Side(rotation * size.start) + "" + Side(rotation * size.end);
				if (open == a + "" + b || open == b + "" + a)
					return angle;
			}
			throw new ArgumentException("no pipe opens " + a + b);
		}

		internal static char Side(Vector3 v)
		{
			return Mathf.Abs(v.x) > Mathf.Abs(v.y) ? (v.x > 0 ? 'R' : 'L') : (v.y > 0 ? 'U' : 'D');
		}

		static char Opposite(char side)
		{
			return side == 'R' ? 'L' : side == 'L' ? 'R' : side == 'U' ? 'D' : 'U';
		}

		static Vector2 Step(char side)
		{
			return side == 'R' ? new Vector2(1, 0) : side == 'L' ? new Vector2(-1, 0) : side == 'U' ? new Vector2(0, 1) : new Vector2(0, -1);
		}
	}

	/// <summary>What a player sees of a pipe: its two openings as they turn (its art is a blank placeholder).</summary>
	public class PipeShape : MonoBehaviour
	{
		void LateUpdate()
		{
			var node = GetComponent<PipeNode>();
			var rotation = transform.rotation;
			GetComponent<Text>().text = Pipes.Side(rotation * node.pipeSize.start) + "-" + Pipes.Side(rotation * node.pipeSize.end);
		}
	}
}
