/*
 * Runs the dojo mini-game selection screen. On setup it starts session tracking, loads the voice
 * lines, shows each button's high score and wires the four buttons. Buttons 1 to 3 unlock only
 * when "Level1-3", "Level2-3" or "Level3-3" has been played. After the welcome voice lines finish,
 * an inactivity prompt repeats whenever about 7 seconds pass without a voice line. A press plays a
 * click and then a first-time or return line, after which ChangeLevel ends tracking and hands off
 * to that button's LevelLoadButton.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Bombe;
using LANNEVAN.Sound;

public class DojoSelectScene : LevelSystems
{
	/// <summary>
	/// Indexed 0 to 3 as Slice-a-thon, Pipes, Pizza Launcher and Hacking, so at least four entries
	/// are required by the listener wiring.
	/// </summary>
	public GameObject[] buttons;

	/// <summary>
	/// Parallel to buttons: levels[i] names the save key whose high score is shown on buttons[i],
	/// so it must be at least as long as buttons.
	/// </summary>
	public string[] levels;

	private SessionTrackingSystem _sessionTracking;

	private GlobalSession _data;

	/// <summary>
	/// Offset by one from buttons: _locked[k] gates buttons[k + 1], so Slice-a-thon (button 0) is
	/// never locked.
	/// </summary>
	private bool[] _locked;

	protected override void Awake ()
	{
		base.Awake();
		
		OmnitureRequest.TrackState("Mode_Level_Selection_Screen", new string[] {
			"siteSection", "Dojo",
		});
	}

	protected override void AddSystems()
	{
		base.AddSystems();

		systems.Add<SessionTrackingSystem>();
	}

	protected override void SetupSounds()
	{
		base.SetupSounds();

		// Localized Sounds
		sounds.CreateChannel("vo", 1, true, true);
		sounds.LoadLocalized("DojoMap/DojoMap_001", "dojoFirst1");
		sounds.LoadLocalized("DojoMap/DojoMap_002", "dojoFirst2");
		sounds.LoadLocalized("DojoMap/DojoMap_011", "dojoReturn1");
		sounds.LoadLocalized("DojoMap/DojoMap_012", "dojoReturn2");
		sounds.LoadLocalized("DojoMap/DojoMap_014", "dojoInactive");

		sounds.LoadLocalized("DojoMap/DojoMap_003", "dojoSliceFirst");
		sounds.LoadLocalized("DojoMap/DojoMap_005", "dojoSliceReturn");

		sounds.LoadLocalized("DojoMap/DojoMap_006", "dojoPipeFirst");
		sounds.LoadLocalized("DojoMap/DojoMap_008", "dojoPipeReturn");
		sounds.LoadLocalized("DojoMap/DojoMap_009", "dojoPipeLocked");

		sounds.LoadLocalized("DojoMap/DojoMap_015", "dojoPizzaFirst");
		sounds.LoadLocalized("DojoMap/DojoMap_017", "dojoPizzaReturn");
		sounds.LoadLocalized("DojoMap/DojoMap_018", "dojoPizzaLocked");

		sounds.LoadLocalized("DojoMap/DojoMap_020", "dojoHackingFirst");
		sounds.LoadLocalized("DojoMap/DojoMap_022", "dojoHackingReturn");
		sounds.LoadLocalized("DojoMap/DojoMap_023", "dojoHackingLocked");

		// Non-localized Sounds
		sounds.LoadSound("UI/click02", "playClick");
	}

	protected override void AfterSystemsInitialized()
	{
		// Tracking starts before the base call, so the session is open before any base
		// initialization runs; ChangeLevel ends it.
		_sessionTracking = systems.Get<SessionTrackingSystem>();
		_sessionTracking.StartSession("DojoSelectScene");

		base.AfterSystemsInitialized();

		// Load lock data
		_locked = new bool[3];
		for(int i = 0; i < _locked.Length; i++)
		{
			_locked[i] = true;
		}

		// Turn on the Dojo
		GlobalSystems.Get<DojoSystem>().SetDojo(true);
		
		// Load save settings
		_data = GlobalSystems.Get<SessionSystem>().saved;

		// Show high scores
		for (int i = 0; i < buttons.Length; i++)
		{
			GameObject obj = buttons[i];

			// Expects each button to have a "Stats" child holding a "ScoreText" child with a Text
			// component.
			Transform stats = obj.transform.FindChild("Stats");

			Transform score = stats.FindChild("ScoreText");
			score.GetComponent<Text>().text = _data.GetHighScore(levels[i]).ToString();
		}

		// Connect buttons
		buttons[0].GetComponent<Button>().onClick.AddListener(PressedSliceAThon);
		buttons[1].GetComponent<Button>().onClick.AddListener(PressedPipes);
		buttons[2].GetComponent<Button>().onClick.AddListener(PressedPizzaLauncher);
		buttons[3].GetComponent<Button>().onClick.AddListener(PressedHacking);

		// Unlock based on level progress
		for (var i = 1; i < 4; i ++)
		{
			// Example: with Level2-3 played once, i = 2 calls UnlockLevel(2), which clears
			// _locked[1] and enables Pizza Launcher.
			if (_data.GetPlayCount("Level" + i + "-3") > 0)
			{
				UnlockLevel(i);
			}
		}

		// Sound
		if(sounds == null) sounds = Camera.main.gameObject.AddComponent<SndMan>();
		Script script = gameObject.AddComponent<Script>().DestroyOnComplete();
		// The scene's own play count picks the first-visit or returning greeting.
		if (_data.GetPlayCount("DojoSelectScene") == 0)
		{
			// First Time
			script.Run(new Sequence(new PlaySndMan(sounds.GetSound("dojoFirst1")),
			                        new PlaySndMan(sounds.GetSound("dojoFirst2")),
									new CallFunction(() => {
										// Inactivity timing starts only once the greeting has
										// finished, so the prompt cannot interrupt it.
										_enableInactivity = true;
									})));
		}
		else
		{
			// Return
			script.Run(new Sequence(new PlaySndMan(sounds.GetSound("dojoReturn1")),
		                        	new PlaySndMan(sounds.GetSound("dojoReturn2")),
									new CallFunction(() => {
										_enableInactivity = true;
									})));
		}
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Escape leaves immediately, without ending the tracking session that ChangeLevel
			// would end.
			Preloader.Goto("ModeSelectScene");
		}
	}
	
	/// <summary>
	/// Set only when no voice sequence is pending, so the inactivity prompt never overlaps its own
	/// playback.
	/// </summary>
	private bool _enableInactivity;
	/// <summary>
	/// Reset by every button press, so the 7-second countdown restarts after the player acts.
	/// </summary>
	private float _timeSinceLastVO;
	protected override void FixedUpdate()
	{
		base.FixedUpdate();

		if (_enableInactivity)
		{
			_timeSinceLastVO += Time.fixedDeltaTime;
			// At the default 0.02 s fixed step, this fires after roughly 350 physics steps with no
			// press.
			if (_timeSinceLastVO > 7f)
			{
				// Cleared before the prompt plays and set again by the sequence's final callback,
				// so the next 7 seconds are counted only after the prompt ends.
				_enableInactivity = false;
				
				// Trigger inactivity
				_timeSinceLastVO = 0f;
				
				Script script = gameObject.AddComponent<Script>().DestroyOnComplete();
				script.Run(new Sequence(new PlaySndMan(sounds.GetSound("dojoInactive")),
								new CallFunction(() => {
									_enableInactivity = true;
								})));
			}
		}
	}

	private bool _exiting = false;

	public void PressedSliceAThon()
	{
		if (_exiting)
		{
			return;
		}
		// Blocks double taps: any press arriving while a launch sequence plays returns early.
		_exiting = true;
		_timeSinceLastVO = 0f;

		Script script = gameObject.AddComponent<Script>().DestroyOnComplete();
		
		// Steps run in order: click, then the first-time or return line chosen by the
		// "DojoSliceAThon" play count, and only then the level change.
		script.Run(new Sequence(new PlaySndMan(sounds.GetSound("playClick")),
		                        new PlaySndMan(sounds.GetSound(_data.GetPlayCount("DojoSliceAThon") == 0 ? "dojoSliceFirst" : "dojoSliceReturn")),
		                        new CallFunction(() => ChangeLevel(0))
		                        ));
	}

	public void PressedPipes()
	{
		if (_exiting)
		{
			return;
		}
		_exiting = true;
		_timeSinceLastVO = 0f;

		// A locked press plays the locked line and clears _exiting, so the player can still choose
		// another button.
		if (_locked[0])
		{
			sounds.Play("dojoPipeLocked");
			_exiting = false;
		}
		else
		{
			Script script = gameObject.AddComponent<Script>().DestroyOnComplete();
			
			script.Run(new Sequence(new PlaySndMan(sounds.GetSound("playClick")),
		                        new PlaySndMan(sounds.GetSound(_data.GetPlayCount("DojoPipe") == 0 ? "dojoPipeFirst" : "dojoPipeReturn")),
		                        new CallFunction(() => ChangeLevel(1))
		                        ));
		}
	}

	public void PressedPizzaLauncher()
	{
		if (_exiting)
		{
			return;
		}
		_exiting = true;
		_timeSinceLastVO = 0f;

		if (_locked[1])
		{
			sounds.Play("dojoPizzaLocked");
			_exiting = false;
		}
		else
		{
			Script script = gameObject.AddComponent<Script>().DestroyOnComplete();
			
			script.Run(new Sequence(new PlaySndMan(sounds.GetSound("playClick")),
		                        new PlaySndMan(sounds.GetSound(_data.GetPlayCount("DojoPizza") == 0 ? "dojoPizzaFirst" : "dojoPizzaReturn")),
									new CallFunction(() => ChangeLevel(2))
		                        ));
		}
	}

	public void PressedHacking()
	{
		if (_exiting)
		{
			return;
		}
		_exiting = true;
		_timeSinceLastVO = 0f;

		if (_locked[2])
		{
			sounds.Play("dojoHackingLocked");
			_exiting = false;
		}
		else
		{
			Script script = gameObject.AddComponent<Script>().DestroyOnComplete();
			
			script.Run(new Sequence(new PlaySndMan(sounds.GetSound("playClick")),
		                        new PlaySndMan(sounds.GetSound(_data.GetPlayCount("DojoHack") == 0 ? "dojoHackingFirst" : "dojoHackingReturn")),
									new CallFunction(() => ChangeLevel(3))
		                        ));
		}
	}
	
	public void UnlockLevel(int index)
	{
		// Removing the material and showing the first child is the visual unlock; the gate itself
		// is the _locked entry set below.
		buttons[index].GetComponent<Image>().material = null;
		buttons[index].transform.GetChild(0).gameObject.SetActive(true);
			
		// Unlock
		_locked[index - 1] = false;
	}
	
	public void ChangeLevel(int index)
	{
		_sessionTracking.EndSession();
		
		// The same index selects the button whose LevelLoadButton performs the actual scene load.
		buttons [index].GetComponent<LevelLoadButton>().OnClick();
	}
	
	public void DisableDojo()
	{
		// Turns the dojo flag off in DojoSystem, reversing the SetDojo(true) made during setup.
		GlobalSystems.Get<DojoSystem>().SetDojo(false);
	}
}
