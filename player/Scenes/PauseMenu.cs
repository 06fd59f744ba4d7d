using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	/// <summary>
	/// The PauseMenu prefab PauseButtonController loads under CanvasOverlay: PauseScreenController (it makes its own
	/// SndMan and loads the lines), the main menu (PauseScreenMainMenu: Resume and Quit, each with a UIThrob) and the
	/// confirmation (PauseScreenConfirmMenu: Yes and No with UIThrobs, an Animator with Show and Hide on unscaled time,
	/// as the game is paused while it shows). The confirmation starts hidden, so it is enabled only once its sounds are set.
	/// </summary>
	public static class PauseMenu
	{
		public static void Register()
		{
			var menu = Engine.Prefab("PauseMenu");
			menu.AddComponent<RectTransform>();
			menu.AddComponent<Image>();
			var screen = menu.AddComponent<PauseScreenController>();

			screen.mainPauseMenu = Player.Build.Add<PauseScreenMainMenu>("MainMenu", menu.transform);
			screen.mainPauseMenu.resume = Throbbing(Player.Build.Button("Resume", screen.mainPauseMenu.transform, "Resume"));
			screen.mainPauseMenu.quit = Throbbing(Player.Build.Button("Quit", screen.mainPauseMenu.transform, "Quit"));

			screen.confirmMenu = Player.Build.Add<PauseScreenConfirmMenu>("ConfirmMenu", menu.transform);
			var confirm = screen.confirmMenu;
			var animator = confirm.gameObject.AddComponent<Animator>();
			animator.updateMode = AnimatorUpdateMode.UnscaledTime;
			Player.Build.Text("Question", confirm.transform, "Are you sure?");
			confirm.confirm = Throbbing(Player.Build.Button("Yes", confirm.transform, "Yes"));
			confirm.cancel = Throbbing(Player.Build.Button("No", confirm.transform, "No"));
			confirm.gameObject.SetActive(false);

			Engine.RegisterResource("PauseMenu", menu);
		}

		static Button Throbbing(Button button)
		{
			button.gameObject.AddComponent<UIThrob>();
			return button;
		}
	}
}
