using System.IO;
using LANNEVAN.Sound;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	/// <summary>
	/// StashScene: the Main Camera with SndMan and StashScene (its playback file, the recorded taps of the tour, shipped
	/// as StreamingAssets/stashscene.bytes), Canvas/StashPages with StashPages (the arrows, the back button, the
	/// power-up and achievement tabs with their Animator, the results screen's AchievementManifest, one page a manifest
	/// page holding its item cells by index), Canvas/TutorialRaycastBlocker; the CanvasTutorialHandResource prefab (the pipe tutorials load it too).
	/// </summary>
	public static class Stash
	{
		public static void Register()
		{
			Engine.RegisterScene("StashScene", Build);
			var hand = Engine.Prefab("CanvasTutorialHandResource");
			hand.AddComponent<RectTransform>();
			Player.Build.Ui("TutorialHand", hand.transform).AddComponent<Image>();
			Player.Build.Ui("TutorialHandPress", hand.transform).AddComponent<Image>();
			Engine.RegisterResource("CanvasTutorialHandResource", hand);
		}

		/// <summary>Stands in for the page clips: a page sliding out hides its cells, one sliding in shows them.</summary>
		class Slide : StateMachineBehaviour
		{
			protected virtual bool In { get { return false; } }

			public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
			{
				foreach (Transform cell in animator.transform)
					cell.gameObject.SetActive(In);
			}
		}

		class SlideIn : Slide
		{
			protected override bool In { get { return true; } }
		}

		/// <summary>A control of the stash: an Image with its Button, CanvasGroup (dimmed in the tour) and click sound.</summary>
		static Image Control(string name, Transform parent, float x, float y, UnityEngine.Events.UnityAction action)
		{
			var go = Player.Build.Ui(name, parent, x, y);
			var image = go.AddComponent<Image>();
			go.AddComponent<CanvasGroup>();
			var click = go.AddComponent<AudioSource>();
			click.playOnAwake = false;
			click.clip = Resources.Load<AudioClip>("UI/click02");
			var button = go.AddComponent<Button>();
			if (action != null)
				button.onClick.AddListener(action);
			return image;
		}

		static void Build()
		{
			Boot.LoadLocale();
			var camera = Player.Build.MainCamera();
			var sounds = camera.gameObject.AddComponent<SndMan>();
			sounds.defaultChannel = "vo";
			var scene = camera.gameObject.AddComponent<StashScene>();
			scene.sounds = sounds;
			scene.playbackFile = new TextAsset(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "stashscene.bytes")));

			var canvas = Player.Build.Ui("Canvas", null);
			canvas.AddComponent<Canvas>();
			canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1024, 768);
			var pages = Player.Build.Ui("StashPages", canvas.transform).AddComponent<StashPages>();
			pages.m_sndMan = sounds;
			pages.m_manifest = Results.Manifest();

			pages.m_leftButton = Control("LeftArrow", canvas.transform, -450, 0, pages.PreviousPage);
			pages.m_leftButton.enabled = false;
			pages.m_rightButton = Control("RightArrow", canvas.transform, 450, 0, pages.NextPage);
			var back = Control("BackButton", canvas.transform, -450, 320, null);
			var load = back.gameObject.AddComponent<LevelLoadButton>();
			load.m_Level = "ModeSelectScene";
			load.m_playButtonAudioSource = back.GetComponent<AudioSource>();
			back.GetComponent<Button>().onClick.AddListener(load.OnClick);
			pages.m_backButton = back;
			var tabs = Player.Build.Ui("Tabs", canvas.transform, 0, -320);
			pages.m_bottomBtnAnimator = tabs.AddComponent<Animator>();
			pages.m_powerupButton = Control("PowerupTab", tabs.transform, -150, 0, pages.PowerupTabPressed).GetComponent<Button>();
			pages.m_achievementButton = Control("AchievementTab", tabs.transform, 150, 0, pages.AchievementTabPressed).GetComponent<Button>();

			// One page a manifest page, its cells at their indexes, named after their item; page 0 shows first.
			int count = 0;
			foreach (var data in pages.m_manifest.achievements)
				count = Mathf.Max(count, data.page + 1);
			for (int p = 0; p < count; p++)
			{
				var page = Player.Build.Ui("Page" + p, pages.transform).AddComponent<Animator>();
				page.AddBehaviour("StashPageLeft", typeof(Slide)).AddBehaviour("StashPageRight", typeof(Slide));
				page.AddBehaviour("StashPageLeftIn", typeof(SlideIn)).AddBehaviour("StashPageRightIn", typeof(SlideIn));
				int cells = 0;
				foreach (var data in pages.m_manifest.achievements)
					if (data.page == p)
						cells = Mathf.Max(cells, data.index + 1);
				for (int i = 0; i < cells; i++)
				{
					var data = pages.m_manifest.achievements.Find(a => a.page == p && a.index == i);
					var cell = Player.Build.Ui(data != null ? data.name : "Cell" + i, page.transform);
					// Uncollected, an item shows greyed; StashPages clears both once it is collected.
					var image = cell.AddComponent<Image>();
					image.sprite = data != null ? data.sprite : null;
					image.material = new Material(Shader.Find("UI/Greyscale"));
					image.color = new Color(0.5f, 0.5f, 0.5f, 1);
					cell.AddComponent<Button>();
					cell.SetActive(p == 0);
				}
			}

			var blocker = Player.Build.Ui("TutorialRaycastBlocker", canvas.transform);
			blocker.AddComponent<Image>().color = new Color(0, 0, 0, 0.01f);
		}
	}
}
