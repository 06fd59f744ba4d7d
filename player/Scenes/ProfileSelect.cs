using System.IO;
using LANNEVAN.Localization;
using LANNEVAN.Sound;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	/// <summary>
	/// ProfileSelectScene: the four name slots (NameScreenController), the name entry (ProfileInputScreenController),
	/// the delete confirmation (DeleteMenuController), play and back, with the voice lines on the Main Camera's SndMan.
	/// </summary>
	public static class ProfileSelect
	{
		public static void Register()
		{
			Engine.RegisterScene("ProfileSelectScene", Build);
		}

		static void Build()
		{
			Boot.LoadLocale();
			var camera = Player.Build.MainCamera().gameObject;
			var sndMan = camera.AddComponent<SndMan>();
			// ProfileSelectScreen.Start creates "buttons" and loads "playClick" into the default channel.
			sndMan.defaultChannel = "buttons";
			camera.AddComponent<LoadProfileSelectSounds>();

			// First, so its Update (Escape with no panel open) runs before the panels' own Escape.
			var screen = Player.Build.Add<ProfileSelectScreen>("ProfileSelectScreen");
			screen.gameObject.AddComponent<Canvas>();
			var root = screen.transform;
			screen.sound = sndMan;

			screen._nameScreen = Player.Build.Add<NameScreenController>("NameScreen", root);
			Panel(screen._nameScreen.gameObject);
			for (int i = 0; i < 4; i++)
				NameButton(i, screen._nameScreen.transform);

			screen._inputController = Player.Build.Add<ProfileInputScreenController>("NameInput", root);
			var input = screen._inputController;
			Panel(input.gameObject);
			input.backgroundCapture = Player.Build.Button("Background", input.transform);
			var field = Player.Build.Object("InputField", input.transform, typeof(Image), typeof(InputField), typeof(ProfileInputLimeter));
			field.GetComponent<InputField>().textComponent = Player.Build.Text("Text", field.transform);
			// Stays off until a letter is typed (ProfileInputScreenController.OnInputValueChanged turns it on).
			Player.Build.Button("SubmitButton", field.transform, "Done").interactable = false;
			input.backButton = Player.Build.Button("BackButton", input.transform, "Back");

			screen._deleteScreen = Player.Build.Add<DeleteMenuController>("DeleteMenu", root);
			var delete = screen._deleteScreen;
			Panel(delete.gameObject);
			Player.Build.Text("Question", delete.transform, "Delete this player?");
			delete.playerName = Player.Build.Text("PlayerName", delete.transform);
			delete.confirm = Player.Build.Button("Yes", delete.transform, "Yes");
			delete.cancel = Player.Build.Button("No", delete.transform, "No");
			foreach (var b in new[] { delete.confirm, delete.cancel })
				b.gameObject.AddComponent<Animator>().defaultState = "Normal";

			screen._playButton = Player.Build.Button("PlayButton", root, "Play");
			screen._backButton = Player.Build.Button("BackButton", root, "Back");
		}

		/// <summary>A panel's Animator: Show and Hide, each held at its end.</summary>
		static void Panel(GameObject panel)
		{
			panel.AddComponent<Animator>().defaultState = "Show";
		}

		/// <summary>A name slot: ProfileSelectNameButton with Button/Text, Button/TextHighlight, Button/HighlightedBg/DeleteBtn, Button/Shell.</summary>
		static void NameButton(int index, Transform parent)
		{
			var go = Player.Build.Object("Name" + index, parent, typeof(Image), typeof(Button), typeof(Animator));
			go.AddComponent<ProfileSelectNameButton>().index = index;
			var button = Player.Build.Object("Button", go.transform, typeof(Image)).transform;
			Player.Build.Text("Text", button);
			Player.Build.Text("TextHighlight", button);
			var highlight = Player.Build.Object("HighlightedBg", button, typeof(Image));
			Player.Build.Object("DeleteBtn", highlight.transform, typeof(Image), typeof(DeleteButton));
			Player.Build.Object("Shell", button, typeof(Image));
			highlight.SetActive(false);

			var animator = go.GetComponent<Animator>();
			animator.defaultState = "Standard";
			animator.AddBehaviour("Selected", typeof(ShowHighlight))
				.AddBehaviour("Selected", typeof(SetProfileShellSpinState))
				.AddBehaviour("Hidden", typeof(AnimateNameButtonDisabled))
				.AddExit("Show", "Standard");
			foreach (var state in new[] { "Normal", "Highlighted", "Pressed", "Disabled" })
				animator.AddBehaviour(state, typeof(EmitAnimationStateChange));
		}

		/// <summary>The Selected clip's part: the highlighted background, with the delete button, shows only while selected.</summary>
		class ShowHighlight : StateMachineBehaviour
		{
			public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
			{
				animator.transform.Find("Button/HighlightedBg").gameObject.SetActive(true);
			}

			public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
			{
				animator.transform.Find("Button/HighlightedBg").gameObject.SetActive(false);
			}
		}
	}
}
