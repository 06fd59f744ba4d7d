/*
 * Drives the name-slot panel. On Start it finds each ProfileSelectNameButton child, fills it from
 * the saved session by its index, and wires its click and its nested delete button to this
 * controller. Clicks are passed on through the selected and deleted signals for a parent screen to
 * act on. Voice prompts, chosen by how many slots are blank, run through a ScriptRunner that
 * Update advances. Enabling and disabling the component plays the Show and Hide animations and
 * restarts or stops the prompts.
 */
using UnityEngine;
using System.Collections.Generic;
using Bombe;

public class NameScreenController : Disposer {

	protected ProfileSelectNameButton _selected;
	protected LANNEVAN.Sound.SndMan _sounds;
	/// <summary>
	/// Both maps are keyed by the button's index. Indices must therefore be unique, since
	/// Dictionary.Add throws on a repeat, and the shared key lets OnDeleteClicked find the name
	/// button that owns a delete button.
	/// </summary>
	private Dictionary<int, ProfileSelectNameButton> _nameButtons = new Dictionary<int, ProfileSelectNameButton>();
	private Dictionary<int, DeleteButton> _deleteButtons = new Dictionary<int, DeleteButton>();
	protected ScriptRunner _script = new ScriptRunner();

	public NameScreenController() {
		this.selected = new Signal<ProfileSelectNameButton>();
		this.deleted = new Signal<ProfileSelectNameButton>();
	}

	public Signal<ProfileSelectNameButton> selected {
		get;
		protected set;
	}

	public Signal<ProfileSelectNameButton> deleted {
		get;
		protected set;
	}

	void Start() {
		_sounds = Camera.main.GetComponent<LANNEVAN.Sound.SndMan>();

		SessionSystem save = GlobalSystems.Get<SessionSystem>();
		ProfileSelectNameButton[] buttons = gameObject.GetComponentsInChildren<ProfileSelectNameButton>();
		foreach (ProfileSelectNameButton button in buttons) {
			// Each name button must have the path Button/HighlightedBg/DeleteBtn; a missing child
			// leaves a null Transform here.
			Transform toggleParent = button.transform.FindChild("Button");
			Transform present = toggleParent.FindChild("HighlightedBg");
			Transform delete = present.FindChild("DeleteBtn");
			DeleteButton deleteButton = delete.GetComponent<DeleteButton>();
			bool isTaken = save.HasPlayer(button.index);

			button.text = isTaken ? save.savedPlayers[button.index].playerName : string.Empty;
			button.isBlank = !isTaken;

			_nameButtons.Add(button.index, button);
			_deleteButtons.Add(button.index, deleteButton);
			Connect<ProfileSelectNameButton>(button.clicked, OnSelected);
			Connect(deleteButton.clicked, OnDeleteClicked);
		}

		Debug.Log("Sound start");
		DeselectedVO();
	}

	/// <summary>
	/// Picks the prompt loop from numBlanks: 4 blanks gives NoNamesSaved, 1 to 3 gives
	/// NamesSavedNotFull, and any other count, such as 0, gives AllSlotsFull.
	/// </summary>
	public void DeselectedVO() {
		int blanks = numBlanks;
		if(blanks == 4) {
			NoNamesSaved();
		} else if(blanks < 4 && blanks > 0) {
			NamesSavedNotFull(); 
		} else {
			AllSlotsFull(); 
		}
	}

	void NoNamesSaved() {
		_script.Run(new Repeat(new Sequence(new PlaySndMan(_sounds.GetSound("allBlank1")),
				                             new PlaySndMan(_sounds.GetSound("allBlank2")),
				                             new Delay(10)), -1));
	}
	void NamesSavedNotFull() {
		_script.Run(new Repeat(new Sequence(new PlaySndMan(_sounds.GetSound("tapOnName")),
				                             new PlaySndMan(_sounds.GetSound("createIfNoSee")),
				                             new Delay(10)), -1));
	}
	void AllSlotsFull() {
		_script.Run(new Repeat(new Sequence(new PlaySndMan(_sounds.GetSound("deleteIfNoSee")),
				                             new PlaySndMan(_sounds.GetSound("tapDeleteToDelete")),
				                             new Delay(10)), -1));
	}

	protected void OnSelected(ProfileSelectNameButton button) {
		if(_selected != null && button != _selected) {
			_selected.isSelected = false;
		}

		button.isSelected = true;
		_selected = button;

		// Only a slot that already holds a name gets the prompt to press play; a blank slot is
		// left for the parent screen to open name entry.
		if(_selected.isBlank == false) {
			_script.Run(new Repeat(
				new Sequence(
					new PlaySndMan(_sounds.GetSound("tapPlayToStart")),
					new Delay(10)),
				-1));
		}

		selected.Emit(button);
	}

	protected void OnDeleteClicked(DeleteButton button) {
		// Looks up the name button by the delete button's index, so both must carry the same
		// index.
		deleted.Emit(_nameButtons[button.index]);
	}

	void Update() {
		if(_script.running) {
			_script.Update(Time.deltaTime, gameObject);
		}
	}

	protected void OnEnable() {
		Debug.Log("Enabled!");
		this.GetComponent<Animator>().Play("Show");
		// _sounds is only set in Start, and Unity calls OnEnable before Start, so the first enable
		// skips the prompt and Start plays it instead.
		if(_sounds != null) {
			if(_selected == null || !_selected.isSelected) {
				DeselectedVO();
			}
		}
	}

	protected void OnDisable() {
		this.GetComponent<Animator>().Play("Hide");
		// Stopping the script keeps the looping prompts from running while the panel is hidden.
		_script.Stop();
	}

	protected int numBlanks {
		get {
			int count = 0;
			foreach(KeyValuePair<int, ProfileSelectNameButton> pair in _nameButtons) {
				if(pair.Value.isBlank)
					count++;
			}
			return count;
		}
	}
}
