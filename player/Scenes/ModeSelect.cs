using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	/// <summary>
	/// ModeSelectScene: ModeSelectScene with its three mode buttons (0 story map, 1 dojo, 2 stash), each throbbing and
	/// loading its scene through LevelLoadButton after the button's click sound.
	/// </summary>
	public static class ModeSelect
	{
		public static void Register()
		{
			Engine.RegisterScene("ModeSelectScene", Build);
		}

		static void Build()
		{
			Boot.LoadLocale();
			var camera = Player.Build.MainCamera();
			var canvas = Player.Build.Add<Canvas>("Canvas").transform;
			var scene = Player.Build.Add<ModeSelectScene>("ModeSelect", canvas);
			// The scene loads its lines with no channel named, so its SndMan plays them on "vo" by default.
			scene.sound = camera.gameObject.AddComponent<LANNEVAN.Sound.SndMan>();
			scene.sound.defaultChannel = "vo";
			string[] names = { "AdventureButton", "DojoButton", "StashButton" };
			string[] levels = { "LevelSelectScene", "DojoSelectScene", "StashScene" };
			scene.m_buttons = new Button[3];
			for (int i = 0; i < 3; i++)
			{
				var button = Player.Build.Button(names[i], canvas);
				button.gameObject.AddComponent<UIThrob>();
				var load = button.gameObject.AddComponent<LevelLoadButton>();
				load.m_Level = levels[i];
				var click = button.gameObject.AddComponent<AudioSource>();
				click.playOnAwake = false;
				click.clip = Resources.Load<AudioClip>("UI/click02");
				load.m_playButtonAudioSource = click;
				scene.m_buttons[i] = button;
			}
		}
	}
}
