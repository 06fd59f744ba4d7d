using System;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	/// <summary>
	/// DojoSelectScene: DojoSelectScene on the Main Camera with its four buttons (slice-a-thon, pipes, pizza, hacking),
	/// each with its "Unlocked" marker (child 0), "Stats/ScoreText" and a LevelLoadButton, and the session names whose
	/// high scores they show. DojoSliceAThon: the swipe level with LevelDojoSliceAThon, its core, area-effect, juggle and
	/// burst ItemRecords, and the MissUI with its crosses X0..X2 ("Filled"/"Empty").
	/// </summary>
	public static class Dojo
	{
		public static void Register()
		{
			Engine.RegisterScene("DojoSelectScene", BuildSelect);
			Engine.RegisterScene("DojoSliceAThon", BuildSliceAThon);
		}

		static void BuildSelect()
		{
			Boot.LoadLocale();
			var camera = Player.Build.MainCamera();
			camera.gameObject.AddComponent<LANNEVAN.Sound.SndMan>();
			var scene = camera.gameObject.AddComponent<DojoSelectScene>();
			var canvas = Player.Build.Add<Canvas>("Canvas").transform;
			string[] names = { "SliceAThonButton", "PipesButton", "PizzaButton", "HackingButton" };
			string[] loads = { "DojoSliceAThon", "Level1-3", "Level2-3", "Level3-3" };
			scene.levels = new[] { "DojoSliceAThon", "DojoPipe", "DojoPizza", "DojoHack" };
			scene.buttons = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				var button = Player.Build.Button(names[i], canvas).gameObject;
				// The slice-a-thon is never locked; the others show their marker once DojoSelectScene unlocks them.
				Player.Build.Add<Image>("Unlocked", button.transform).gameObject.SetActive(i == 0);
				Player.Build.Text("ScoreText", Player.Build.Object("Stats", button.transform).transform, "0");
				button.AddComponent<LevelLoadButton>().m_Level = loads[i];
				scene.buttons[i] = button;
			}
		}

		static void BuildSliceAThon()
		{
			var level = (LevelDojoSliceAThon)SwipeLevels.Build(typeof(LevelDojoSliceAThon), "leo", new[] { "mouser", "bomb", "leoPowerup" });
			level.aoeSliceables = new[] { Splash("waterBalloonOrange") };
			level.juggleItems = Array.ConvertAll(new[] { "footbot", "pizzaShake" }, SwipeLevels.Item);
			level.burstItems = Array.ConvertAll(new[] { "giantWaterBalloon", "crate" }, SwipeLevels.Item);

			var miss = Player.Build.Object("MissUI", GameObject.Find("CanvasOverlay").transform, typeof(RectTransform)).AddComponent<MissUI>();
			miss.missSound = new AudioClip("SFX/miss", 1f);
			for (int i = 0; i < 3; i++)
			{
				var cross = Player.Build.Object("X" + i, miss.transform, typeof(RectTransform));
				Player.Build.Add<Image>("Filled", cross.transform);
				Player.Build.Add<Image>("Empty", cross.transform);
			}
			level.missedItemUI = miss;
		}

		/// <summary>An item whose sliced pieces splash the items around it (the destruct type its id).</summary>
		static ItemRecord Splash(string id)
		{
			var record = SwipeLevels.Item(id);
			SwipeLevels.AreaEffect(record, 2, id);
			return record;
		}
	}
}
