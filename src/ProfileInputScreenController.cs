/*
 * Runs the name-entry panel. It watches the InputField text, enables the submit button only when
 * text is present, and emits submitted with the text, or canceled on back, Escape, a background
 * tap or a keyboard cancel. A timer in Update replays a spoken hint every 10 seconds:
 * "useKeyboard" while the field is blank and "tapDone" otherwise. Submission fires at most once
 * per edit, and becomes a cancel if the screen orientation changed since the panel was enabled.
 */
using UnityEngine;
using Bombe;

public class ProfileInputScreenController : MonoBehaviour {

	public UnityEngine.UI.Button backgroundCapture;
	public UnityEngine.UI.Button backButton;
	protected Animator _animator;
	protected UnityEngine.UI.InputField _input;
	protected UnityEngine.UI.Button _submitButton;
	protected float _elapsed;
	protected bool _isBlank = true;
	protected LANNEVAN.Sound.Playback _playback;
	protected TouchScreenKeyboard _keyboard;
	protected bool _submitted;

	protected ScreenOrientation _startOrientation;
	protected ScreenOrientation _lastOrientation;

	public ProfileInputScreenController(){
		this.submitted = new Signal<string>();
		this.canceled = new Signal();
	}

	public Signal<string> submitted {
		get;
		protected set;
	}

	public Signal canceled{
		get;
		protected set;
	}

	void Awake() {
		Transform child = transform.FindChild("InputField");

		Transform submit = child.FindChild("SubmitButton");
		_submitButton = submit.GetComponent<UnityEngine.UI.Button>();
		_input = child.GetComponent<UnityEngine.UI.InputField>();
		_input.keyboardType = TouchScreenKeyboardType.Default;
		_input.characterLimit = 8;
		_animator = GetComponent<Animator>();
		_startOrientation = Screen.orientation;
		_input.onValueChanged.AddListener(OnInputValueChanged);
		_submitButton.onClick.AddListener(OnSubmitClick);
		// A SubmitInputField submits from its keyboard's done action; a plain InputField submits
		// whenever editing ends.
		if(_input is SubmitInputField) {
			Debug.Log("Special keyboard.");
			(_input as SubmitInputField).onKeyboardDone.AddListener(OnSubmitClick);
		} else {
			_input.onEndEdit.AddListener(OnEndEdit);
		}
	
		if(backButton != null)
			backButton.onClick.AddListener(OnBackButtonClick);

		if(backgroundCapture != null)
			backgroundCapture.onClick.AddListener(canceled.Emit);
	}

	void OnDisable() {
		if(_animator != null) {
			_animator.Play("Hide", 0);
			_input.text = string.Empty;
		}
	}

	void OnEnable() {
		_startOrientation = Screen.orientation;
		_lastOrientation = Screen.orientation;
		if(_animator != null) {
			_animator.Play("Show", 0);
			_input.text = string.Empty;
		}

		// Starting at 9 makes the first hint play about one second after the panel appears.
		_elapsed = 9;
	}

	public void FocusInput() {
		TouchScreenKeyboard.hideInput = true;
		_input.ActivateInputField();
	}
		
	void Update() 
	{
		_elapsed += Time.deltaTime;
		if(_elapsed >= 10) {
			if(_playback != null) {
				_playback.Dispose();
			}
			_playback = Camera.main.GetComponent<LANNEVAN.Sound.SndMan>().Play(_isBlank ? "useKeyboard" : "tapDone");
			_elapsed = 0;
		}

		if(enabled && Input.GetKeyDown(KeyCode.Escape)) {
			OnBackButtonClick();
		}

		if(_input.wasCanceled) {
			Debug.Log("Canceled");
			canceled.Emit();
		}
	}

	protected void OnInputValueChanged(string value) {

		_isBlank = string.IsNullOrEmpty(value);
		_submitted = false;
		if(_isBlank && _submitButton.interactable) {
			// Jumping to 10 makes Update play the hint for the new blank or filled state on the
			// next frame.
			_elapsed = 10;
			_submitButton.interactable = false;
		} else if(_isBlank == false && !_submitButton.interactable) {
			_submitButton.interactable = true;
			_elapsed = 10;
		}
	}

	protected void OnEndEdit(string text) {
		OnSubmitClick();
	}

	protected void OnBackgroundClick() {
		Debug.Log("Background clicked.");
		FocusInput();
	}

	protected void OnBackButtonClick() {
		Cancel();

		canceled.Emit();
	}

	public void Cancel() {
		_input.text = string.Empty;
		_isBlank = true;
	}

	protected void OnSubmitClick() {
		// _submitted blocks a second submit of the same text, since both end-of-edit and the
		// button can call here; OnInputValueChanged clears it.
		if(_submitted == false) {
			_submitted = true;
			if(!_startOrientation.Equals(Screen.orientation)) {
				OnBackButtonClick();
				return;
			}
			if(_isBlank == false) {
				submitted.Emit(_input.text);
			}
		}
	}
}
