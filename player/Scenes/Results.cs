using LANNEVAN.Sound;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	/// <summary>
	/// ResultsScene: the Main Camera with SndMan and ResultsScene, the Turtle with its four characters, the rating panel
	/// (Panel_1 with Shell_1..3), the awards panel (Panel_2, AwardsPanel, Awards with Award_1..5), the story and dojo
	/// button panels, the score texts and the hand; the ResultsShellButton prefab and the AchievementManifest.
	/// </summary>
	public static class Results
	{
		public static void Register()
		{
			Engine.RegisterScene("ResultsScene", Build);
			var shell = Engine.Prefab("ResultsShellButton");
			shell.AddComponent<RectTransform>();
			shell.AddComponent<Image>();
			shell.AddComponent<Button>();
			Popped(shell.transform);
			Engine.RegisterResource("ResultsShellButton", shell);
		}

		/// <summary>Stands in for the "pop_Start" clip: it shows the popped art ("Popped") under the animated object.</summary>
		class Pop : StateMachineBehaviour
		{
			public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
			{
				foreach (var t in animator.GetComponentsInChildren<Transform>(true))
					if (t.name == "Popped")
						t.gameObject.SetActive(true);
			}
		}

		static void Popped(Transform parent)
		{
			Player.Build.Ui("Popped", parent).SetActive(false);
		}

		static Animator Animated(string name, Transform parent, bool pops = false)
		{
			var animator = Player.Build.Ui(name, parent).AddComponent<Animator>();
			if (pops)
				animator.AddBehaviour("pop_Start", typeof(Pop));
			return animator;
		}

		static void Button(string name, Transform parent, AudioSource click, UnityEngine.Events.UnityAction action)
		{
			var button = Player.Build.Button(name, parent);
			button.gameObject.AddComponent<RectTransform>();
			button.gameObject.AddComponent<UIThrob>();
			button.onClick.AddListener(click.Play);
			button.onClick.AddListener(action);
		}

		static void Build()
		{
			var camera = Player.Build.MainCamera();
			var sounds = camera.gameObject.AddComponent<SndMan>();
			sounds.defaultChannel = "vo";
			var canvas = Player.Build.Add<Canvas>("Canvas").transform;
			var click = Player.Build.Add<AudioSource>("ButtonSound", canvas);
			click.playOnAwake = false;
			click.clip = new AudioClip("SFX/button_press", 1f);

			var scene = camera.gameObject.AddComponent<ResultsScene>();
			scene.sounds = sounds;
			scene.m_playButtonAudioSource = click;
			scene.m_manifest = Manifest();
			scene.m_resultsBG = Player.Build.Ui("ResultsBG", canvas).AddComponent<Image>();

			var turtle = Animated("Turtle", canvas).transform;
			foreach (var name in new[] { "Leo", "Mikey", "Raph", "Donnie" })
				Player.Build.Ui(name, turtle).SetActive(false);
			scene.m_turtles = turtle.gameObject;

			Player.Build.Text("ResultsScore", canvas).gameObject.AddComponent<ResultsScore>();
			Player.Build.Text("ResultsHighscore", canvas).gameObject.AddComponent<ResultsHighscore>();

			var panel1 = Animated("Panel_1", canvas).transform;
			Player.Build.Ui("ShellPrompt", panel1).AddComponent<UIThrob>();
			for (int i = 1; i <= 3; i++)
				Animated("Shell_" + i, panel1, true);

			var panel2 = Animated("Panel_2", canvas).transform;
			var awardsPanel = Animated("AwardsPanel", panel2).gameObject;
			awardsPanel.AddComponent<Image>();
			awardsPanel.AddComponent<ResultsAwardsPanel>();
			var awards = Player.Build.Ui("Awards", panel2).transform;
			for (int i = 1; i <= 5; i++)
			{
				var award = Animated("Award_" + i, awards, true);
				award.gameObject.AddComponent<Image>().enabled = false;
				award.gameObject.AddComponent<Button>().enabled = false;
				Popped(award.transform);
			}

			var panel3 = Animated("Panel_3", canvas).transform;
			Button("NextButton", panel3, click, scene.NextLevel);
			Button("GoHomeButton", panel3, click, scene.GoHome);
			Button("ReplayButton", panel3, click, scene.ReplayLevel);
			var dojo = Animated("PanelDojo", canvas).transform;
			Button("GoHomeButton", dojo, click, scene.GoHome);
			Button("ReplayButton", dojo, click, scene.ReplayLevel);
			Animated("PanelDojo_HighScore", canvas);

			var hand = Player.Build.Ui("Hand", canvas);
			Player.Build.Ui("TutorialHand", hand.transform).AddComponent<Image>();
			Player.Build.Ui("TutorialHandPress", hand.transform).AddComponent<Image>();
			scene.m_hand = hand.AddComponent<CanvasTutorialHandResultsScreen>();
		}

		/// <summary>
		/// The achievements AchievementSystem tests, by their StringLookup names (ids 20 to 57): the power-ups on the
		/// stash's page 0, the others on page 1; each with the stash line it speaks when earned or not, and its icon.
		/// </summary>
		public static AchievementManifest Manifest()
		{
			var manifest = ScriptableObject.CreateInstance<AchievementManifest>();
			manifest.achievements = new System.Collections.Generic.List<AchievementData>();
			for (int id = 20; id <= 57; id++)
			{
				string name = StringLookup.GetName(id);
				manifest.achievements.Add(new AchievementData(id)
				{
					name = name,
					page = id < 28 ? 0 : 1,
					index = id < 28 ? id - 20 : id - 28,
					soundIDEarned = name,
					soundIDUnearned = name + "Locked",
					sprite = Resources.Load<Sprite>("Stash/" + name),
				});
			}
			return manifest;
		}
	}
}
