/*
 * Extends InputField with a way to hide the on-screen keyboard and an event raised from Update in
 * every frame where the keyboard reports done and was not canceled.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SubmitInputField : InputField {

    public void CancelKeyboard () {
        if (m_Keyboard != null) {
       		m_Keyboard.active = false;
        }
    }

    [System.Serializable]
	public class KeyboardDoneEvent : UnityEvent {}
	
	[SerializeField]
	private KeyboardDoneEvent m_keyboardDone = new KeyboardDoneEvent();
	
	public KeyboardDoneEvent onKeyboardDone {
		get { return m_keyboardDone; }
		set { m_keyboardDone = value; }
	}

	
	void Update () {
		if ((m_Keyboard != null) && (m_Keyboard.done && !m_Keyboard.wasCanceled)) {
			m_keyboardDone.Invoke();
		}
	}
}
