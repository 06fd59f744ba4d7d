/*
 * A name slot that emits clicked with itself on a pointer click. It keeps its two labels, its
 * delete button and its animator in step with its text, blank and selected state. Awake caches the
 * child labels and the Button/HighlightedBg/DeleteBtn object, so the setters below need Awake to
 * have run first.
 */
using UnityEngine;
using Bombe;
using UnityEngine.EventSystems;

public class ProfileSelectNameButton : MonoBehaviour, IPointerClickHandler, IEventSystemHandler, IPointerDownHandler, IPointerUpHandler {

	public int index;
	protected bool _isBlank;
	protected bool _isSelected;
	protected string _text;
	protected UnityEngine.UI.Text _standardText;
	protected UnityEngine.UI.Text _highlightedText;
	protected GameObject _deleteButton;
	protected Animator _animator;

	public ProfileSelectNameButton() {
		this.clicked = new Signal<ProfileSelectNameButton>();
		this.stateChanged = new Signal<ProfileSelectNameButton, string> ();
	}

	public Signal<ProfileSelectNameButton> clicked {
		get;
		protected set;
	}

	public Signal<ProfileSelectNameButton, string> stateChanged {
		get;
		protected set;
	}

	void Awake() {
		Transform toggleParent = transform.FindChild("Button");
		Transform highlight = toggleParent.FindChild("TextHighlight");
		Transform stdTxt = toggleParent.FindChild("Text");

		_animator = GetComponent<Animator>();
		_highlightedText = highlight.GetComponent<UnityEngine.UI.Text>();
		_standardText = stdTxt.GetComponent<UnityEngine.UI.Text>();
		_text = _standardText.text;

		Transform highlightedBg = toggleParent.FindChild("HighlightedBg");
		Transform delete = highlightedBg.FindChild("DeleteBtn");
		_deleteButton = delete.gameObject;
	}

	public void OnPointerClick(PointerEventData eventData) {
		clicked.Emit(this);
	}

	public void OnPointerDown(PointerEventData eventData) {
	}

	public void OnPointerUp(PointerEventData eventData) {
	}

	public void Show() {
		if(_isSelected) {
			// Jumps to the end of the Selected state and evaluates it at once, so a selected slot
			// shows its selected pose before Show plays.
			_animator.Play("Selected", 0, 1);
			_animator.Update(0);
		}
		
		_animator.Play("Show");
	}

	public void Hide() {
		_animator.Play("Hidden");
	}

	public string text {
		get { return _text; }
		set {
			_text = value;
			// Both labels get the same text so the slot reads the same whether highlighted or not.
			_highlightedText.text = _text;
			_standardText.text = _text;
		}
	}

	public bool isBlank {
		get { return _isBlank; }
		set { 
			_isBlank = value;
			// The delete button shows only for slots that hold a name.
			_deleteButton.SetActive(!_isBlank);
			if(_isBlank && _animator != null) {
				_animator.Play("Standard");
			}
		}
	}

	public bool isSelected {
		get{ return _isSelected; }
		set {
			_isSelected = value;
			if(_isSelected) {
				_animator.Play("Selected");
			} else {
				_animator.Play("Standard");
			}
		}
	}
}
