using LANNEVAN.Sound;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	/// <summary>
	/// TitleScene: TitleScene's object (first, so its Escape check sees a menu before that menu's BackButtonHandler
	/// closes it), the Main Camera with its AudioSource and SndMan, the throbbing play button, the menu buttons
	/// (TitleSceneMenuButton) for the parents and privacy menus and the promo, the two menus (each a hidden parent with
	/// a BackButtonHandler around its "Menu"), the click sound and the background music.
	/// </summary>
	public static class Title
	{
		public static void Register()
		{
			Engine.RegisterScene("TitleScene", Build);
		}

		static void Build()
		{
			var title = Player.Build.Add<TitleScene>("TitleScene");
			var camera = Player.Build.MainCamera();
			camera.gameObject.AddComponent<AudioSource>();
			title.sound = camera.gameObject.AddComponent<SndMan>();

			var canvas = Player.Build.Add<Canvas>("Canvas").transform;
			title.playButton = Player.Build.Button("PlayButton", canvas);
			title.playButton.gameObject.AddComponent<UIThrob>();
			MenuButton("ParentsButton", canvas, title.ParentsClick);
			MenuButton("PrivacyButton", canvas, title.PrivacyClick);
			MenuButton("MoreGamesButton", canvas, title.OnMoreDordaTixButtonPressed);
			title.m_privacyMenu = Menu("PrivacyMenu", canvas);
			title.m_parentsMenu = Menu("ParentsMenu", canvas);

			title.clickSound = Player.Build.Add<AudioSource>("ClickSound", canvas);
			title.clickSound.clip = Resources.Load<AudioClip>("UI/click02");
			title.clickSound.playOnAwake = false;
			var music = Player.Build.Add<BackgroundMusic>("BackgroundMusic");
			music.music = new AudioClip("TitleMusic", 60f);
		}

		static void MenuButton(string name, Transform canvas, UnityEngine.Events.UnityAction onClick)
		{
			var button = Player.Build.Button(name, canvas);
			button.onClick.AddListener(onClick);
			button.gameObject.AddComponent<TitleSceneMenuButton>();
		}

		/// <summary>The hidden NAME object with its BackButtonHandler (Escape closes it), holding "Menu", which is returned.</summary>
		static GameObject Menu(string name, Transform canvas)
		{
			var holder = Player.Build.Object(name, canvas);
			var back = holder.AddComponent<BackButtonHandler>();
			back.m_SubMenus = new GameObject[0];
			var menu = Player.Build.Object("Menu", holder.transform);
			holder.SetActive(false);
			return menu;
		}
	}
}
