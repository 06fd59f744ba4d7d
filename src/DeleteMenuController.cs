/*
 * Drives a yes/no confirmation panel for deleting a player profile. Confirm, cancel and the Escape
 * key all report through exited, true for confirm and false for cancel. Enabling the panel shows
 * it and starts a spoken, animated prompt loop on its own ScriptRunner, which Update advances each
 * frame. Disabling it hides the panel, makes both buttons non-interactive and stops that loop.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeleteMenuController : MonoBehaviour {
	public Button confirm;
	public Button cancel;
	public Text playerName;

	public Bombe.Signal<bool> exited { get; protected set; }

	protected ScriptRunner _script = new ScriptRunner();

	public DeleteMenuController() {
		exited = new Bombe.Signal<bool>();
	}

	// Use this for initialization
	void Start () {
		confirm.onClick.AddListener(OnConfirmClick);
		cancel.onClick.AddListener(OnCancelClick);
	}

	void OnConfirmClick() {
		exited.Emit(true);
	}

	void OnCancelClick() {
		exited.Emit(false);
	}
	
	// Update is called once per frame
	void Update () {
		// Escape takes the same path as the cancel button, so listeners see exited(false) either
		// way.
		if (enabled && Input.GetKeyDown(KeyCode.Escape)) {
			OnCancelClick();
		}

		if (_script.running) {
			_script.Update(Time.deltaTime, gameObject);
		}
	}

	void OnEnable() {
		confirm.interactable = true;
		cancel.interactable = true;
		GetComponent<Animator>().Play("Show");

		var sndMan = Camera.main.GetComponent<LANNEVAN.Sound.SndMan>();
		// Each pass asks the question, then voices "yes" while the confirm button plays Attention
		// for one second before returning to Normal, does the same for "no" and cancel, then waits
		// ten seconds. Repeat is given -1 as its count, and OnDisable stops the runner. The sound
		// manager must be on the main camera and must already hold these keys.
		_script.Run(new Bombe.Repeat(
			new Bombe.Sequence(
				new Bombe.PlaySndMan(sndMan.GetSound("areYouSure")),
				new Bombe.Parallel(
					new Bombe.PlaySndMan(sndMan.GetSound("yes")),
					new Bombe.Sequence(
						new Bombe.CallFunction(()=>{confirm.GetComponent<Animator>().Play("Attention",0);}),
						new Bombe.Delay(1f),
						new Bombe.CallFunction(()=>{confirm.GetComponent<Animator>().Play("Normal",0);})
					)
				),
				new Bombe.Parallel(
					new Bombe.PlaySndMan(sndMan.GetSound("no")),
					new Bombe.Sequence(
						new Bombe.CallFunction(()=>{cancel.GetComponent<Animator>().Play("Attention",0);}),
						new Bombe.Delay(1f),
						new Bombe.CallFunction(()=>{cancel.GetComponent<Animator>().Play("Normal",0);})
					)
				),
				new Bombe.Delay(10f)), -1));
	}

	void OnDisable() {
		confirm.interactable = false;
		cancel.interactable = false;
		GetComponent<Animator>().Play("Hide");
		// Stopping here keeps the voice loop from running while the panel is hidden.
		_script.Stop();
	}

	public string text {
		get { return playerName.text; }
		set { playerName.text = value; }
	}
}
