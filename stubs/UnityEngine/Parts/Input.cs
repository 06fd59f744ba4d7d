// Stand-in for UnityEngine.Input, Touch, TouchPhase, KeyCode and TouchScreenKeyboard: one mouse/finger and keys, fed by the player.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323, Mouse1, Mouse2
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static bool _held, _down, _up, _touching;
		static Touch _touch;
		static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; private set; }
		public static bool multiTouchEnabled { get; set; }
		public static int touchCount { get { return _touching ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			if (index != 0 || !_touching) throw new System.ArgumentException("Index out of bounds.");
			return _touch;
		}

		public static bool GetKeyDown(KeyCode key) { return _keys.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && _held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && _down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && _up; }

		/// <summary>Host: the mouse (and the one finger) at a screen point, held or not; a change of held is this frame's down or up.</summary>
		public static void SetMouse(Vector3 screenPosition, bool held)
		{
			var pos = new Vector2(screenPosition.x, screenPosition.y);
			var last = _touch.position;
			if (held != _held)
			{
				if (held) { _down = true; _touching = true; _touch = new Touch { position = pos, phase = TouchPhase.Began }; }
				else { _up = true; _touch.phase = TouchPhase.Ended; _touch.position = pos; }
			}
			else if (held)
			{
				bool moved = pos.x != last.x || pos.y != last.y;
				_touch.phase = moved ? TouchPhase.Moved : TouchPhase.Stationary;
				_touch.position = pos;
			}
			_held = held;
			mousePosition = screenPosition;
		}

		/// <summary>Host: a key down in this frame. Return ends the focused InputField's edit; Backspace deletes its last character.</summary>
		public static void PressKey(KeyCode key)
		{
			_keys.Add(key);
			var field = UI.InputField.focused;
			if (field == null) return;
			if (key == KeyCode.Return) field.DeactivateInputField();
			else if (key == KeyCode.Backspace && field.text.Length > 0) field.text = field.text.Substring(0, field.text.Length - 1);
		}

		/// <summary>End of frame: clears the down/up flags and keys; an ended touch goes away, a held one becomes stationary.</summary>
		internal static void EndFrame()
		{
			_down = _up = false;
			_keys.Clear();
			if (!_touching) return;
			if (_touch.phase == TouchPhase.Ended || _touch.phase == TouchPhase.Canceled) _touching = false;
			else _touch.phase = TouchPhase.Stationary;
		}
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	/// <summary>The on-screen keyboard: there is none here, so it never opens.</summary>
	public class TouchScreenKeyboard
	{
		public static bool hideInput;
		public bool active;
		public bool done;
		public bool wasCanceled;

		TouchScreenKeyboard() { }
	}
}
