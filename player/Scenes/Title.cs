using LANNEVAN.Localization;
using LANNEVAN.Sound;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	/// <summary>
	/// TitleScene: TitleScene's object (first, so its Escape check sees a menu before that menu's BackButtonHandler
	/// closes it), the Main Camera with its AudioSource and SndMan, the throbbing play button, the menu buttons
	/// (TitleSceneMenuButton) for the parents and privacy menus and the promo, each button labelled by LocalizeText with
	/// its name as the id, the two menus (each a hidden parent with a BackButtonHandler around its "Menu" and the menu's
	/// close button), the click sound and the background music.
	/// </summary>
	public static class Title
	{
		public static void Register()
		{
			Engine.RegisterScene("TitleScene", Build);
		}

		static void Build()
		{
			Boot.LoadLocale();
			var title = Player.Build.Add<TitleScene>("TitleScene");
			var camera = Player.Build.MainCamera();
			camera.gameObject.AddComponent<AudioSource>();
			title.sound = camera.gameObject.AddComponent<SndMan>();

			var canvas = Player.Build.Add<Canvas>("Canvas").transform;
			title.playButton = Player.Build.Button("PlayButton", canvas);
			title.playButton.gameObject.AddComponent<UIThrob>();
			Label(title.playButton);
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
			Label(button);
		}

		/// <summary>The button's "Text", filled by LocalizeText from the "localization" collection under the button's name.</summary>
		static void Label(Button button)
		{
			Player.Build.Text("Text", button.transform).gameObject.AddComponent<LocalizeText>().id = button.name;
		}

		/// <summary>
		/// The hidden NAME object with its BackButtonHandler (Escape closes it), holding "Menu", which is returned, and the
		/// menu's "CloseButton", which hides the NAME object as BackButtonHandler does.
		/// </summary>
		static GameObject Menu(string name, Transform canvas)
		{
			var holder = Player.Build.Object(name, canvas);
			var back = holder.AddComponent<BackButtonHandler>();
			back.m_SubMenus = new GameObject[0];
			var menu = Player.Build.Object("Menu", holder.transform);
			Player.Build.Button("CloseButton", menu.transform).onClick.AddListener(() => holder.SetActive(false));
			holder.SetActive(false);
			return menu;
		}
	}
}
