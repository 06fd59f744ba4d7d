/*
 * Runs the mode select screen, which offers three modes: adventure, dojo and stash. Start loads
 * the voice lines, wires the three buttons and plays a spoken introduction that pulses each button
 * as its line is reached. Pressing a mode plays a click and that mode's line and then hands off to
 * the button's LevelLoadButton. _exiting makes sure only the first press counts, while Escape
 * returns to profile select at any time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModeSelectScene : MonoBehaviour {
	public LANNEVAN.Sound.SndMan sound;
	
	protected ScriptRunner _script;

	public Button[] m_buttons;

	protected bool _exiting;

	void Start () {
		_script = new ScriptRunner();

		if (sound == null) {
			// With no SndMan assigned, one is added to the main camera.
			sound = Camera.main.gameObject.AddComponent<LANNEVAN.Sound.SndMan>();
		}

		sound.CreateChannel("vo");
		sound.LoadLocalized("ModeSelect/ModeSelect_001", "modeSelect1");
		sound.LoadLocalized("ModeSelect/ModeSelect_002", "modeSelect2");
		sound.LoadLocalized("ModeSelect/ModeSelect_003", "modeSelect3");
		sound.LoadLocalized("ModeSelect/ModeSelect_004", "modeSelect4");
		sound.LoadLocalized("ModeSelect/ModeSelect_005", "modeSelect5");
		sound.LoadLocalized("ModeSelect/ModeSelect_035", "modeSelectAdventure");
		sound.LoadLocalized("ModeSelect/ModeSelect_037", "modeSelectDojo");
		sound.LoadLocalized("ModeSelect/ModeSelect_039", "modeSelectStash");
		sound.LoadSound("UI/click02", "playClick");

		// m_buttons needs at least three entries, in the order adventure, dojo, stash, to match
		// ChangeLevel's indexes 0, 1 and 2.
		m_buttons[0].GetComponent<Button>().onClick.AddListener(PressedAdventure);
		m_buttons[1].GetComponent<Button>().onClick.AddListener(PressedDojo);
		m_buttons[2].GetComponent<Button>().onClick.AddListener(PressedStash);

		_script.Run(new Bombe.Sequence(
			new Bombe.PlaySndMan(sound.GetSound("modeSelect1")),
			new Bombe.PlaySndMan(sound.GetSound("modeSelect2")),
			new Bombe.CallFunction(()=>{
				m_buttons[0].GetComponent<UIThrob>().Play();
			}),
			new Bombe.PlaySndMan(sound.GetSound("modeSelect3")),
			new Bombe.CallFunction(()=>{
				m_buttons[1].GetComponent<UIThrob>().Play();
			}),
			new Bombe.PlaySndMan(sound.GetSound("modeSelect4")),
			new Bombe.CallFunction(()=>{
				m_buttons[2].GetComponent<UIThrob>().Play();
			}),
			new Bombe.PlaySndMan(sound.GetSound("modeSelect5"))
			));
		Upsight.recordMilestoneEvent("hub_screen");
		OmnitureRequest.TrackState("Mode_Selection_Screen");
	}

	public void PressedAdventure() {
		// The first press sets _exiting, so later presses on any mode do nothing while the exit
		// sequence plays.
		if (!_exiting) {
			_exiting = true;
			_script.Run(new Bombe.Sequence(
				new Bombe.PlaySndMan(sound.GetSound("playClick")),
				new Bombe.PlaySndMan(sound.GetSound("modeSelectAdventure")),
				new Bombe.CallFunction(()=>{
					ChangeLevel(0);
				})
				));
		}
	}
	
	public void PressedDojo() {
		if (!_exiting) {
			_exiting = true;
			_script.Run(new Bombe.Sequence(
				new Bombe.PlaySndMan(sound.GetSound("playClick")),
				new Bombe.PlaySndMan(sound.GetSound("modeSelectDojo")),
				new Bombe.CallFunction(()=>{
					ChangeLevel(1);
				})
				));
		}
	}

	public void PressedStash() {
		if (!_exiting) {
			_exiting = true;
			_script.Run(new Bombe.Sequence(
				new Bombe.PlaySndMan(sound.GetSound("playClick")),
				new Bombe.PlaySndMan(sound.GetSound("modeSelectStash")),
				new Bombe.CallFunction(()=>{
					ChangeLevel(2);
				})
				));
		}
	}


	public void ChangeLevel(int index) {
		// The scene change is left to the LevelLoadButton on the chosen button, which must be
		// present.
		m_buttons[index].GetComponent<LevelLoadButton>().OnClick();

		return;
	}

	void OnApplicationPause(bool pause) {
		// pause is false when the app resumes, so only resumes are recorded.
		if (!pause) {
			Upsight.recordMilestoneEvent("app_resume");
		}
	}

	void Update() {
		if (_script.running) {
			_script.Update(Time.deltaTime, gameObject);
		}

		// Escape is checked even while an exit sequence is playing.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Preloader.Goto("ProfileSelectScene");
		}
	}
}
