// Stand-in for UnityEngine.UI's controls: Selectable, Button (+ButtonClickedEvent) and InputField (+its events), fed by the player.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public virtual bool IsInteractable() { return interactable; }
		public virtual void Select() { }
	}

	/// <summary>The player invokes onClick on a click when the button is interactable.</summary>
	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		ButtonClickedEvent _onClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return _onClick; } set { _onClick = value; } }
	}

	/// <summary>
	/// A text field: a click, Select or ActivateInputField focuses it (InputField.focused); TypeText feeds characters as a
	/// keyboard would; Return (Input.PressKey) or DeactivateInputField ends the edit with onEndEdit. There is no on-screen
	/// keyboard, so m_Keyboard stays null.
	/// </summary>
	public class InputField : Selectable, IPointerClickHandler
	{
		public delegate char OnValidateInput(string text, int charIndex, char addedChar);

		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }

		/// <summary>Host: the field last activated or selected, while it is focused.</summary>
		public static InputField focused;

		protected TouchScreenKeyboard m_Keyboard;
		string _text = "";
		SubmitEvent _onEndEdit = new SubmitEvent();
		OnChangeEvent _onValueChanged = new OnChangeEvent();
		public OnValidateInput onValidateInput;
		public int characterLimit;
		public TouchScreenKeyboardType keyboardType;
		public bool shouldHideMobileInput;
		public Text textComponent;
		public bool wasCanceled { get; private set; }
		public bool isFocused { get; private set; }

		public SubmitEvent onEndEdit { get { return _onEndEdit; } set { _onEndEdit = value; } }
		public OnChangeEvent onValueChanged { get { return _onValueChanged; } set { _onValueChanged = value; } }

		/// <summary>Setting a different text raises onValueChanged (and shows it in textComponent).</summary>
		public string text
		{
			get { return _text; }
			set
			{
				value = value ?? "";
				if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
				if (value == _text) return;
				_text = value;
				if (textComponent != null) textComponent.text = value;
				_onValueChanged.Invoke(value);
			}
		}

		public void ActivateInputField()
		{
			if (!IsInteractable()) return;
			focused = this;
			isFocused = true;
			wasCanceled = false;
		}

		public override void Select() { ActivateInputField(); }

		/// <summary>Ends the edit: onEndEdit with the text.</summary>
		public void DeactivateInputField()
		{
			if (!isFocused) return;
			isFocused = false;
			if (focused == this) focused = null;
			_onEndEdit.Invoke(_text);
		}

		public void OnPointerClick(PointerEventData eventData) { ActivateInputField(); }

		protected virtual void OnDisable()
		{
			isFocused = false;
			if (focused == this) focused = null;
		}

		/// <summary>Host: types each character as the keyboard would, through onValidateInput and characterLimit.</summary>
		public void TypeText(string typed)
		{
			if (!IsInteractable()) return;
			foreach (char ch in typed)
			{
				char c = onValidateInput != null ? onValidateInput(_text, _text.Length, ch) : ch;
				if (c == '\0' || (characterLimit > 0 && _text.Length >= characterLimit)) continue;
				text = _text + c;
			}
		}
	}
}
