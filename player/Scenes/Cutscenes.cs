using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The story cutscenes "Cutscene1-1".."Cutscene3-5": a CutsceneController whose items play, group after group,
	/// one comic panel's animation with its narration line and a delay as long as the line; the skip button; no
	/// nextScene, so the end or a skip loads the matching "Level" scene.
	/// </summary>
	public static class Cutscenes
	{
		const int Panels = 3;
		const float LineLength = 2f;

		public static void Register()
		{
			for (int w = 1; w <= 3; w++)
				for (int l = 1; l <= 5; l++)
				{
					string level = "Level" + w + "-" + l;
					Engine.RegisterScene("Cutscene" + w + "-" + l, () => Build(level));
				}
		}

		static void Build(string level)
		{
			Player.Build.MainCamera();
			var canvas = Player.Build.Add<Canvas>("Canvas").transform;
			var controller = Player.Build.Add<CutsceneController>("Cutscene");
			controller.skipButton = Player.Build.Button("SkipButton", canvas, "Skip");
			controller.items = new List<CutsceneScriptItem>();
			for (int i = 1; i <= Panels; i++)
			{
				if (i > 1)
					controller.items.Add(new CutsceneScriptItem(null, null) { type = CutsceneScriptItem.SequenceType.NextGroup });
				var panel = Player.Build.Object("Panel" + i, canvas, typeof(RectTransform), typeof(UnityEngine.UI.Image), typeof(Animator));
				var line = new AudioClip(level + "Cutscene_00" + i, LineLength);
				controller.items.Add(new CutsceneScriptItem(line, "In", panel.GetComponent<Animator>()));
				controller.items.Add(new CutsceneScriptItem(null, null, null, LineLength) { type = CutsceneScriptItem.SequenceType.Delay });
			}
		}
	}
}
