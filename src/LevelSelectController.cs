/*
 * Runs the voice and sound side of the level select screen, reacting to signals from the
 * LevelSelectScene on the same object. Start loads every voice line and sound effect, connects the
 * scene's tap, arrival and transition signals, then either launches the first-time tutorial or
 * plays a welcome line chosen by save progress. Two ScriptRunners, both advanced in Update, share
 * the work: _script holds one-off lines and the exit sequence, while _inactiveScript loops a
 * prompt after seven quiet seconds. _tutorialRunning and _exiting gate which taps are answered.
 */
using System;
using UnityEngine;

public class LevelSelectController : Bombe.Disposer {
	public LevelSelectFirstTimeTutorial firstTimeTutorial;
	public LANNEVAN.Sound.SndMan sound;

	public AudioClip moveUpSFX;
	public AudioClip moveDownSFX;

	public AudioClip selectedLevelSFX;

	protected LevelSelectScene _levelSelect;
	protected ScriptRunner _script;
	/// <summary>
	/// Kept apart from _script so the idle prompt can be restarted or stopped without cutting off a
	/// line that is playing.
	/// </summary>
	protected ScriptRunner _inactiveScript = new ScriptRunner();
	protected bool _tutorialRunning;
	protected bool _exiting;

	public LevelSelectController () {
		_script = new ScriptRunner();
	}

	void Start () {
		_levelSelect = GetComponent<LevelSelectScene>();
		var session = GlobalSystems.Get<SessionSystem>().saved;
		// A play count of 0 for this scene is what selects the tutorial branch below.
		var playCount = session.GetPlayCount("LevelSelectScene");

		//setup audio
		if (sound == null) {
			sound = gameObject.AddComponent<LANNEVAN.Sound.SndMan>();
		}

		sound.CreateChannel("vo");
		// Both locked-level clips share the one "tapLocked" group, and OnLevelClicked plays from
		// it with PlayRandom.
		var tapLocked = sound.CreateGroup("tapLocked", 50, "vo");
		tapLocked.LoadToGroupLocalized("tapLocked", "StoryMap/StoryMap_012");
		tapLocked.LoadToGroupLocalized("tapLocked", "StoryMap/StoryMap_013");
		LoadSound("009", "continueTapHere");
		LoadSound("010", "gameCompleteTapMission");
		LoadSound("016", "inactivityPrompt");
		LoadSound("019", "Level1");
		LoadSound("020", "Level1-1");
		LoadSound("021", "Level1-1Shell0");
		LoadSound("022", "Level1-1Shell1");
		LoadSound("023", "Level1-1Shell2");
		sound.LoadLocalized("Level1-1Cutscene/Level1-1Cutscene_008", "Level1-2", "vo");
		LoadSound("021", "Level1-2Shell0");
		LoadSound("026", "Level1-2Shell1");
		LoadSound("027", "Level1-2Shell2");
		sound.LoadLocalized("Level1-3Gameplay/PipePUGameplay_1", "Level1-3", "vo");
		LoadSound("021", "Level1-3Shell0");
		LoadSound("030_alt", "Level1-3Shell1");
		LoadSound("031", "Level1-3Shell2");
		LoadSound("032", "Level1-4");
		LoadSound("021", "Level1-4Shell0");
		LoadSound("022", "Level1-4Shell1");
		LoadSound("035", "Level1-4Shell2");
		LoadSound("036", "Level1-5");
		LoadSound("021", "Level1-5Shell0");
		LoadSound("022", "Level1-5Shell1");
		LoadSound("027", "Level1-5Shell2");
		LoadSound("040", "Level2");
		LoadSound("041", "Level2-1");
		LoadSound("021", "Level2-1Shell0");
		LoadSound("043", "Level2-1Shell1");
		LoadSound("044", "Level2-1Shell2");
		LoadSound("045", "Level2-2");
		LoadSound("021", "Level2-2Shell0");
		LoadSound("047", "Level2-2Shell1");
		LoadSound("048", "Level2-2Shell2");
		LoadSound("049", "Level2-3");
		LoadSound("021", "Level2-3Shell0");
		LoadSound("051", "Level2-3Shell1");
		LoadSound("069", "Level2-3Shell2");
		LoadSound("053", "Level2-4");
		LoadSound("021", "Level2-4Shell0");
		LoadSound("055", "Level2-4Shell1");
		LoadSound("056", "Level2-4Shell2");
		LoadSound("057", "Level2-5");
		LoadSound("021", "Level2-5Shell0");
		LoadSound("026", "Level2-5Shell1");
		LoadSound("035", "Level2-5Shell2");
		LoadSound("061", "Level3");
		LoadSound("062", "Level3-1");
		LoadSound("063", "Level3-1Shell0");
		LoadSound("064", "Level3-1Shell1");
		LoadSound("065", "Level3-1Shell2");
		LoadSound("066", "Level3-2");
		LoadSound("067", "Level3-2Shell0");
		LoadSound("068", "Level3-2Shell1");
		LoadSound("069", "Level3-2Shell2");
		LoadSound("070", "Level3-3");
		LoadSound("071", "Level3-3Shell0");
		LoadSound("030_alt", "Level3-3Shell1");
		LoadSound("073", "Level3-3Shell2");
		LoadSound("074", "Level3-4");
		LoadSound("075", "Level3-4Shell0");
		LoadSound("076", "Level3-4Shell1");
		LoadSound("077", "Level3-4Shell2");
		LoadSound("078", "Level3-5");
		LoadSound("079", "Level3-5Shell0");
		LoadSound("043", "Level3-5Shell1");
		LoadSound("035", "Level3-5Shell2");

		sound.CreateChannel("sfx");
		sound.AddClip(moveUpSFX, "moveUp", "sfx");
		sound.AddClip(moveDownSFX, "moveDown", "sfx");
		sound.AddClip(selectedLevelSFX, "selectSuccess", "sfx");

		// Each handler below checks _tutorialRunning and _levelSelect.animating itself, so these
		// signals can fire at any time.
		Connect(_levelSelect.shellTapped, OnShellClicked);
		Connect(_levelSelect.levelTapped, OnLevelClicked);
		Connect(_levelSelect.arriveDestination, OnLevelArrived);
		Connect(_levelSelect.startTransition, OnTransitionStart);

		if (firstTimeTutorial != null && playCount == 0) {
			_tutorialRunning = true;
			// The tutorial ends by saving a session named "LevelSelectScene", the same name Start
			// reads its play count under, and only then do the idle prompts begin.
			Connect(firstTimeTutorial.completed.changed, (done, wasDone) => {
				if (done) {
					var sceneSession = new Session();
					sceneSession.levelName = "LevelSelectScene";
					GlobalSystems.Get<SessionSystem>().SaveSession(sceneSession);
					StopTutorial();
					StartInactivityPrompts();
				}
			});

			firstTimeTutorial.gameObject.SetActive(true);

		} else {
			var finalLevelPlayCount = session.GetPlayCount("Level3-5");
			// Example: a levelName of "Level2-3" becomes "2-3", splits into "2" and "3", and gives
			// worldNumUnlocked 2 - 1 = 1, the zero-based world that is compared with
			// currentSelection.
			var levelNumbers = _levelSelect.lastLevelUnlocked.levelName.Replace("Level", string.Empty).Split('-');
			var worldNumUnlocked = int.Parse(levelNumbers[0]) - 1;

			// The else-if below is the exact opposite of this test, so one of the two welcome
			// lines always plays and both then start the idle prompts.
			if (finalLevelPlayCount == 0 && worldNumUnlocked == _levelSelect.currentSelection) {
				Debug.Log(_levelSelect.currentSelection);
				if (_levelSelect.currentSelection == worldNumUnlocked) {
					Debug.Log("Play next.");

					// The newest unlocked level button pulses between 0.9 and 1.1 scale, 0.5
					// seconds per pulse, twice.
					var throb = _levelSelect.lastLevelUnlocked.gameObject.AddComponent<UIThrob>();
					throb.uiObject = _levelSelect.lastLevelUnlocked.GetComponent<RectTransform>();
					throb.minScale = 0.9f;
					throb.maxScale = 1.1f;
					throb.time = 0.5f;
					throb.count = 2;
					throb.Play();
				}

				_script.Run(new Bombe.Sequence(
					new Bombe.PlaySndMan(sound.GetSound("continueTapHere")),
					new Bombe.CallFunction(StartInactivityPrompts)
				));
			} else if (finalLevelPlayCount > 0 || (worldNumUnlocked != _levelSelect.currentSelection)) {
				Debug.Log("Play last.");
				_script.Run(new Bombe.Sequence(
					new Bombe.PlaySndMan(sound.GetSound("gameCompleteTapMission")),
					new Bombe.CallFunction(StartInactivityPrompts)
					));
			}
		}
	}

	/// <summary>
	/// Stopping first restarts the seven-second countdown, so each call after a tap, shell or
	/// arrival pushes the next prompt back.
	/// </summary>
	protected void StartInactivityPrompts() {
		Debug.Log("Start inactivity");
		_inactiveScript.Stop();
		_inactiveScript.Run(new Bombe.Repeat(
			new Bombe.Sequence(
				new Bombe.CallFunction(()=>{ 
					Debug.Log("Inactive");
				}),
				new Bombe.Delay(7f),
				new Bombe.PlaySndMan(sound.GetSound("inactivityPrompt"))),
			-1));
	}

	protected void OnLevelClicked(LevelSelectButton button) {
		// Outside the tutorial and before exiting, a tap cuts off any voice line still playing on
		// _script. During the tutorial _script is idle, so the tap still goes through. Once
		// _exiting is set, _script runs the exit sequence and later taps are ignored by the test
		// that follows.
		if (!_tutorialRunning && !_exiting && !_levelSelect.animating) {
			_script.Stop();
		}

		if (!_levelSelect.animating && !_script.running) {
			if (button.isUnlocked) {
				StopTutorial();
				_exiting = true;
				_inactiveScript.Stop();

				// The chosen level is stored and flushed before the scene change, so the save is
				// written even if the move happens at once.
				GlobalSystems.Get<SessionSystem>().saved.lastLevelStarted = StringLookup.GetID(button.levelName);
				GlobalSystems.Get<SessionSystem>().Flush();

				sound.Play("selectSuccess");
				_script.Run(new Bombe.Sequence(
					new Bombe.PlaySndMan(sound.GetSound(button.levelName)), 
					new Bombe.CallFunction(()=>{
						// Example: "Level1-2" goes to the scene "Cutscene1-2" once the level's
						// voice line ends.
						Preloader.Goto(button.levelName.Replace("Level", "Cutscene"));
					})));

			} else {
				// A locked tap resets the idle timer as well as playing one of the locked-level
				// lines.
				StartInactivityPrompts();
				sound.PlayRandom("tapLocked");
			}
		}
	}

	protected void OnShellClicked(ShellButton shell) {
		if (!_levelSelect.animating && !_tutorialRunning) {
			// Example: shell index 0 on "Level1-1" plays the key "Level1-1Shell0", loaded in
			// Start.
			sound.Play(shell.levelName + "Shell" + shell.index);
			StartInactivityPrompts();
		}
	}

	protected void OnLevelArrived(int worldNum) {
		if (!_tutorialRunning) {
			StartInactivityPrompts();
			// worldNum is zero-based, so world 0 plays the key "Level1".
			sound.Play("Level" + (worldNum + 1));
		}
	}

	protected void OnTransitionStart(int worldNum, int direction) {
		_inactiveScript.Stop();

		// A direction of 0 plays no sound, but the idle prompts are still stopped until the next
		// arrival.
		if (direction < 0) {
			sound.Play("moveDown");
		} else if (direction > 0) {
			sound.Play("moveUp");
		}
	}

	public void StopTutorial() {
		// The flag makes repeat calls harmless, since both tutorial completion and level taps call
		// this.
		if (_tutorialRunning) {
			_tutorialRunning = false;
			Destroy(firstTimeTutorial.gameObject);
		}
	}

	void Update() {
		if (_script.running) {
			_script.Update(Time.deltaTime, gameObject);
		}

		if (_inactiveScript.running) {
			_inactiveScript.Update(Time.deltaTime, gameObject);
		}
	}

	/// <summary>
	/// Example: "019" loads "StoryMap/StoryMap_019" under the given id on the "vo" channel.
	/// Priority is only set when it is above zero.
	/// </summary>
	protected void LoadSound(string lineNumber, string id, int priority = -1) {
		var snd = sound.LoadLocalized("StoryMap/StoryMap_" + lineNumber, id, "vo");
		if (priority > 0) {
			snd.SetPriority(priority);
		}
	}
}
