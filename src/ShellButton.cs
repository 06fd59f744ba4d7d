/*
 * Emits clicked with itself on each pointer click, letting listeners read its levelName, index and
 * isUnlocked.
 */
using UnityEngine;
using Bombe;
using UnityEngine.EventSystems;

public class ShellButton : MonoBehaviour, IPointerClickHandler, IEventSystemHandler, IPointerDownHandler, IPointerUpHandler{

	public string levelName;
	public int index;
	public bool isUnlocked;

	public ShellButton() {
		this.clicked = new Signal<ShellButton>();
	}

	public Signal<ShellButton> clicked {
		get;
		protected set;
	}

	public void OnPointerClick(PointerEventData eventData) {
		clicked.Emit(this);
	}

	public void OnPointerDown(PointerEventData eventData) {
	}
	
	public void OnPointerUp(PointerEventData eventData) {
	}
}
