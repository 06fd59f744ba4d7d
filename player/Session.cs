using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
	/// <summary>
	/// One run of the game: resets the engine stand-in, registers the scenes, loads the first one, then executes the
	/// player's commands (wait, click, tap, swipe, type, key, answer, look, quit). Tests drive it in-process.
	/// </summary>
	public class Session
	{
		const float FrameTime = 1f / 60f;

		/// <summary>The saved-data folder used when none is given: a folder under the user's home.</summary>
		public static string DefaultDataDir => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".standin-player");

		/// <summary>The data files shipped with the player (player/StreamingAssets, copied beside the program).</summary>
		public static string DefaultStreamingDir => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

		/// <summary>Ticks the levels' recordMode, the editor's checkbox (--record): the tutorials record the input.</summary>
		public static bool RecordMode { get; set; }

		/// <summary>True once quit, the end of input or Application.Quit ended the session.</summary>
		public bool Ended { get; private set; }

		/// <summary>
		/// Resets the engine with the data folder, registers the scenes and loads the named scene or the first
		/// registered one.
		/// </summary>
		public void Start(string scene, string dataDir, NetworkReachability network = NetworkReachability.NotReachable, string streamingDir = null)
		{
			Engine.Reset(dataDir, streamingDir ?? DefaultStreamingDir);
			Application.internetReachability = network;
			Scenes.Register();
			// The game's global systems create themselves on first use; the player makes them at start.
			GC.KeepAlive(GlobalSystems.instance);
			string first = scene ?? Engine.SceneNames[0];
			if (!Engine.HasScene(first))
			{
				Engine.Print("no builder for scene " + first);
				return;
			}
			SceneManager.LoadScene(first);
		}

		/// <summary>Executes commands, one a line, until quit or the end of input; then ends.</summary>
		public void Run(TextReader input)
		{
			string line;
			while (!Ended && (line = input.ReadLine()) != null)
				Execute(line);
			End();
		}

		/// <summary>Executes one command; false once the session has ended.</summary>
		public bool Execute(string command)
		{
			if (Ended) return false;
			string line = command.Trim();
			int space = line.IndexOf(' ');
			string verb = space < 0 ? line : line.Substring(0, space), rest = space < 0 ? "" : line.Substring(space + 1).Trim();
			string[] args = rest.Length == 0 ? new string[0] : rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			switch (verb)
			{
				case "": break;
				case "wait": Engine.Run(Number(args, 0)); break;
				case "click": Click(rest); break;
				case "tap": Touch(new Vector3(Number(args, 0), Number(args, 1)), new Vector3(Number(args, 0), Number(args, 1)), 0); break;
				case "swipe": Touch(new Vector3(Number(args, 0), Number(args, 1)), new Vector3(Number(args, 2), Number(args, 3)), 12); break;
				case "type": Type(rest); break;
				case "key": Key(rest); break;
				case "answer": Answer(rest); break;
				case "look": Look(); break;
				case "quit": End(); break;
				default: Engine.Print("unknown command: " + line); break;
			}
			if (Engine.QuitRequested) End();
			return !Ended;
		}

		/// <summary>Ends the session: saves the PlayerPrefs.</summary>
		public void End()
		{
			if (Ended) return;
			Ended = true;
			PlayerPrefs.Save();
		}

		static float Number(string[] args, int i)
		{
			if (i < args.Length && float.TryParse(args[i], NumberStyles.Float, CultureInfo.InvariantCulture, out float v)) return v;
			return 0f;
		}

		static void Frame() => Engine.Frame(FrameTime);

		/// <summary>Pointer down, up and click handlers of the object at the path, then its Button's onClick if interactable.</summary>
		void Click(string path)
		{
			var go = GameObject.Find(path);
			if (go == null)
			{
				Engine.Print("no object " + path);
				return;
			}
			var data = new PointerEventData(null);
			foreach (var h in go.GetComponents<IPointerDownHandler>()) Guard(() => h.OnPointerDown(data));
			foreach (var h in go.GetComponents<IPointerUpHandler>()) Guard(() => h.OnPointerUp(data));
			foreach (var h in go.GetComponents<IPointerClickHandler>()) Guard(() => h.OnPointerClick(data));
			var button = go.GetComponent<Button>();
			if (button != null && button.isActiveAndEnabled && button.IsInteractable()) Guard(() => button.onClick.Invoke());
			Frame();
		}

		static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		/// <summary>A finger down at from, moved to "to" over the given frames, then lifted.</summary>
		static void Touch(Vector3 from, Vector3 to, int moveFrames)
		{
			Input.SetMouse(from, true);
			Frame();
			for (int i = 1; i <= moveFrames; i++)
			{
				Input.SetMouse(Vector3.Lerp(from, to, i / (float)moveFrames), true);
				Frame();
			}
			Input.SetMouse(to, false);
			Frame();
		}

		static void Type(string text)
		{
			if (InputField.focused == null)
			{
				Engine.Print("no input field focused");
				return;
			}
			InputField.focused.TypeText(text);
			Frame();
		}

		static void Key(string name)
		{
			if (!Enum.TryParse(name, true, out KeyCode key))
			{
				Engine.Print("unknown key " + name);
				return;
			}
			Input.PressKey(key);
			Frame();
		}

		/// <summary>Answers the native dialog stand-in's open dialog (MobileNativeDialog.Answer).</summary>
		static void Answer(string answer)
		{
			Guard(() =>
			{
				if (!MobileNativeDialog.Answer(answer.Trim().ToLowerInvariant() == "yes"))
					Engine.Print("no dialog open");
			});
			Frame();
		}

		/// <summary>Prints the active objects, indented by depth, with what a player sees on them.</summary>
		static void Look()
		{
			foreach (var go in Engine.Objects)
				if (go.transform.parent == null) Look(go, 0);
		}

		static void Look(GameObject go, int depth)
		{
			if (!go.activeInHierarchy) return;
			var line = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
			var text = go.GetComponent<Text>();
			if (text != null && text.enabled) line.Append(" text=\"").Append(text.text.Replace("\n", "\\n")).Append('"');
			var button = go.GetComponent<Button>();
			if (button != null) line.Append(button.IsInteractable() ? " [button]" : " [button disabled]");
			var image = go.GetComponent<Image>();
			if (image != null && image.fillAmount < 1f) line.Append(" fill=").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
			if (image != null && image.color.a == 0f) line.Append(" alpha=0");
			Engine.Print(line.ToString());
			for (int i = 0; i < go.transform.childCount; i++) Look(go.transform.GetChild(i).gameObject, depth + 1);
		}
	}
}
