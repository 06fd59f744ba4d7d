using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	/// <summary>
	/// LevelSelectScene, the story map: LevelSelectScene and LevelSelectController on one object, three world sections
	/// ("World1".."World3": CanvasGroup, Animator "in"/"out") each holding the level buttons "Level1-1".."Level1-5" (the
	/// code finds the same child names in every section) with "Shell_1".."Shell_3", "GreenOverlay" and, on the fifth,
	/// a hidden "Boss"; the up and down arrows, the map's Animator ("WorldA_to_WorldB") and the first-visit tutorial
	/// with its hand (Animator "CanvasHandFadeIn/Click/FadeOut").
	/// </summary>
	public static class LevelSelect
	{
		public static void Register()
		{
			Engine.RegisterScene("LevelSelectScene", Build);
		}

		static void Build()
		{
			Boot.LoadLocale();
			Player.Build.MainCamera();
			var canvas = Player.Build.Add<Canvas>("Canvas").transform;
			var root = Player.Build.Object("LevelSelect", canvas);
			var scene = root.AddComponent<LevelSelectScene>();
			var controller = root.AddComponent<LevelSelectController>();
			scene.mapScene = Player.Build.Add<Animator>("Map", canvas);
			scene.m_levelSections = new GameObject[3];
			for (int w = 0; w < 3; w++)
			{
				var section = Player.Build.Object("World" + (w + 1), canvas, typeof(RectTransform), typeof(CanvasGroup), typeof(Animator));
				for (int l = 1; l <= 5; l++)
				{
					var level = Player.Build.Add<Image>("Level1-" + l, section.transform);
					level.rectTransform.anchoredPosition = new Vector2(-300 + 150 * l, 0);
					for (int s = 1; s <= 3; s++)
						Player.Build.Add<Image>("Shell_" + s, level.transform).rectTransform.anchoredPosition = new Vector2(-40 + 40 * (s - 1), -60);
					Player.Build.Add<Image>("GreenOverlay", level.transform);
					if (l == 5)
						Player.Build.Add<Image>("Boss", level.transform).gameObject.SetActive(false);
				}
				scene.m_levelSections[w] = section;
			}
			scene.upArrow = Player.Build.Button("UpArrow", canvas);
			scene.upArrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 300);
			scene.downArrow = Player.Build.Button("DownArrow", canvas);
			scene.downArrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -300);

			controller.moveUpSFX = new AudioClip("moveUp", 1f);
			controller.moveDownSFX = new AudioClip("moveDown", 1f);
			controller.selectedLevelSFX = new AudioClip("selectSuccess", 1f);

			var hand = Player.Build.Object("TutorialHand", canvas, typeof(RectTransform), typeof(Image), typeof(Animator));
			hand.SetActive(false);
			// Kept inactive: the controller activates it on the first visit only.
			var tutorialObject = Player.Build.Object("FirstTimeTutorial", canvas);
			tutorialObject.SetActive(false);
			var tutorial = tutorialObject.AddComponent<LevelSelectFirstTimeTutorial>();
			tutorial.scene = scene;
			tutorial.tutorialHand = hand;
			controller.firstTimeTutorial = tutorial;
		}
	}
}
