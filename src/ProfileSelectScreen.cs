/*
 * Coordinates the profile select scene. The name panel, the name-entry panel and the delete
 * confirmation are all active, and the enabled flag on each controller decides which one is
 * showing. Selecting a blank slot opens name entry, selecting a filled slot makes it the current
 * player, and a submitted name is written to the session save and flushed. Deleting goes through
 * the confirmation panel and clears the slot on confirm. The play button stays disabled until a
 * slot is chosen, then plays a click sound before loading the mode select scene.
 */
using UnityEngine;
using Bombe;
using LANNEVAN.Sound;

public class ProfileSelectScreen : Disposer {

	//controls
	public ProfileInputScreenController _inputController;
	public NameScreenController _nameScreen;
	public DeleteMenuController _deleteScreen;

	//menus
	public UnityEngine.UI.Button _playButton;
	public UnityEngine.UI.Button _backButton;

	public SndMan sound;

	protected ProfileSelectNameButton _selectedButton;
	protected SessionSystem _save;

	protected ScriptRunner _transitionScript = new ScriptRunner();

	void Start ()
	{
		if(sound == null) {
			// With no SndMan assigned, one is added to the main camera so the click sound has
			// somewhere to load.
			sound = Camera.main.gameObject.AddComponent<SndMan>();
		}
		sound.CreateChannel("buttons", 1);
		sound.LoadSound("UI/click02", "playClick", null);


		_save = GlobalSystems.Get<SessionSystem>();
		_nameScreen.gameObject.SetActive(true);
		_nameScreen.enabled = true;
		_inputController.gameObject.SetActive(true);
		_inputController.enabled = false;
		// Playing Hide at normalized time 1 snaps the panel to its hidden end pose without
		// animating.
		_inputController.GetComponent<Animator>().Play("Hide", 0, 1);
		_deleteScreen.gameObject.SetActive(true);
		_deleteScreen.enabled = false;
		_deleteScreen.GetComponent<Animator>().Play("Hide", 0, 1);

		_playButton.interactable = false;
		_backButton.interactable = true;
		_playButton.onClick.AddListener(OnPlayClick);
		_backButton.onClick.AddListener(OnBackClick);

		Connect(_nameScreen.selected, OnNameButtonSelected);
		Connect(_nameScreen.deleted, OnRequestDeleteClicked);
		Connect(_inputController.submitted, OnTextSubmitted);
		Connect(_inputController.canceled, OnTextCanceled);
		Connect(_deleteScreen.exited, OnDeleteScreenExit);
	}

	/// <summary>
	/// Expects _selectedButton to be the blank slot set in OnNameButtonSelected.
	/// </summary>
	protected void OnTextSubmitted(string text) {
		_selectedButton.text = text;
		_selectedButton.isBlank = false;
		_inputController.enabled = false;
		_backButton.interactable = true;
		_playButton.interactable = true;
		_save.currentPlayer = _selectedButton.index;
		_save.saved.playerName = text;
		_save.Flush();
		Camera.main.GetComponent<LANNEVAN.Sound.SndMan>().Play("returnFromCreate");
		SelectPlayer (_selectedButton);

		_nameScreen.enabled = true;
	}

	protected void OnTextCanceled() {
		_inputController.enabled = false;
		_nameScreen.enabled = true;
		_backButton.interactable = true;
		if(_selectedButton != null) {
			_selectedButton.isSelected = false;
			_selectedButton = null;
			_playButton.interactable = false;
		}
	}

	protected void SelectPlayer(ProfileSelectNameButton button) {
		if(_selectedButton == button)
			return;
		
		Debug.Log("Selecting button: "+ button);
		if(_selectedButton != null && _selectedButton != button) {
			_selectedButton.isSelected = false;
		}

		GlobalSystems.Get<SessionSystem>().currentPlayer = button.index;


		_playButton.interactable = true;
		_selectedButton = button;
		_selectedButton.isSelected = false;
		// Setting false before true makes the setter play Standard and then Selected, so the
		// Selected animation is requested even if the flag was already true.
		_selectedButton.isSelected = true;
	}

	protected void OnRequestDeleteClicked(ProfileSelectNameButton button) {
		_playButton.interactable = false;
		button.GetComponent<UnityEngine.UI.Button>().interactable = true;
		button.GetComponent<UnityEngine.UI.Button>().enabled = true;

		_nameScreen.enabled = false;
		_deleteScreen.text = button.text;
		_deleteScreen.enabled = true;

	}

	/// <summary>
	/// Acts on _selectedButton rather than the button passed to OnRequestDeleteClicked, so a
	/// selection must exist when this runs with didDelete true.
	/// </summary>
	protected void OnDeleteScreenExit(bool didDelete) {
		_nameScreen.enabled = true;
		if(didDelete) {
			Debug.Log("Delete");
			GlobalSystems.Get<SessionSystem>().DeletePlayer(_selectedButton.index);
			_selectedButton.isBlank = true;
			_selectedButton.text = string.Empty;
			_selectedButton.GetComponent<UnityEngine.UI.Button>().enabled = true;
			_selectedButton.isSelected = false;
			_selectedButton = null;
			_nameScreen.DeselectedVO();
		} else {
			Debug.Log("Don't delete");
			_playButton.interactable = true;
		}

		_deleteScreen.enabled = false;
	}

	protected void OnPlayClick() {
		_transitionScript.Run(new Sequence(new PlaySndMan(sound.GetSound("playClick")),
		                                   new CallFunction(() => {
			Preloader.Goto("ModeSelectScene");
		})));
	}

	protected void OnBackClick() {
		if(_nameScreen.enabled) {
			// go back to title
			Preloader.Goto("TitleScene");
		} else {
			// go back to namecreation.
			Debug.Log("Back!");
			_inputController.enabled = false;
			_nameScreen.enabled = true;
			if(_selectedButton != null) {
				_selectedButton.isSelected = false;
				_selectedButton = null;
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Escape only navigates back when neither overlay is open; the name-entry panel handles
		// Escape itself.
		if(_inputController.enabled == false && _deleteScreen.enabled == false && Input.GetKeyDown(KeyCode.Escape)) {
			OnBackClick();
		}
		// The play transition is paused while the delete confirmation is showing.
		if(_transitionScript.running && !_deleteScreen.enabled) {
			_transitionScript.Update(Time.deltaTime, gameObject);
		}
	}

	protected void OnNameButtonSelected(ProfileSelectNameButton button) {
		if(button.isBlank) {
			_selectedButton = button;
			_playButton.interactable = false;
			_inputController.enabled = true;
			_inputController.FocusInput();
			_backButton.interactable = false;
			_nameScreen.enabled = false;
		} else {
			SelectPlayer(button);
			GlobalSystems.Get<SessionSystem>().currentPlayer = button.index;
			_playButton.interactable = true;
		}
	}

	protected void SetUnlocked() {
		Debug.Log("Setting unlock.");
		// Covers 3 worlds by 5 levels, giving 15 names from "Level1-1" to "Level3-5". Each
		// unplayed level gets a saved session with three AlwaysFalse rating criteria.
		for(int world = 1; world <= 3; world++) {
			for(int levelIdx = 1; levelIdx <= 5; levelIdx++) {
				string levelName = string.Format("Level{0}-{1}", world, levelIdx);
				StringLookup.GetID(levelName);
				if(_save.saved.GetPlayCount(levelName) == 0) {
					Session session = new Session();
					session.levelName = levelName;
					session.AddRatingCriteria(new AlwaysFalse());
					session.AddRatingCriteria(new AlwaysFalse());
					session.AddRatingCriteria(new AlwaysFalse());
					_save.SaveSession(session);
				}
			}
		}

		// Level1-1 is saved once more here whether or not it was played.
		Session firstLevel = new Session();
		firstLevel.levelName = "Level1-1";
		firstLevel.AddRatingCriteria(new AlwaysFalse());
		firstLevel.AddRatingCriteria(new AlwaysFalse());
		firstLevel.AddRatingCriteria(new AlwaysFalse());
		_save.SaveSession(firstLevel);
		
		_save.Flush();
	}
}
