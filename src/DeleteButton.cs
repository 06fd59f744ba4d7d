/*
 * A delete control inside a ProfileSelectNameButton row: it copies that row's index and emits
 * itself through clicked, so a single listener can tell which profile was tapped.
 */
using Bombe;
using UnityEngine;
using UnityEngine.EventSystems;

public class DeleteButton : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler {
	public int index { get; protected set; }
	public Signal<DeleteButton> clicked {get; protected set;}

	public DeleteButton() {
		clicked = new Signal<DeleteButton>();
	}

	/// <summary>
	/// index is set only here, so it reads 0 until Start has run; Start throws if no
	/// ProfileSelectNameButton is found above this object.
	/// </summary>
	void Start() {
		var parent = GetComponentInParent<ProfileSelectNameButton>();
		index = parent.index;
	}

	public void OnPointerClick (PointerEventData eventData) {
		clicked.Emit(this);
	}

	public void OnPointerDown (PointerEventData eventData) {

	}

	public void OnPointerUp (PointerEventData eventData) {

	}
}
