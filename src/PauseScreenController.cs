using Bombe;
using LANNEVAN.Sound;
using UnityEngine;

public class PauseScreenController : Disposer
{
	public PauseScreenMainMenu mainPauseMenu;
	public PauseScreenConfirmMenu confirmMenu;
	public SndMan sounds;

	protected float _prevSoundVolume;
	protected ScriptRunner _script = new ScriptRunner();

	private void Awake()
	{
		// A SndMan can be assigned in the inspector; otherwise one is created and loaded here.
		if (sounds == null)
		{
			sounds = gameObject.AddComponent<SndMan>();
			SetupSounds();
		}

		GlobalSoundSystem global = GlobalSystems.Get<GlobalSoundSystem>(true);

		// -- Tell bgMusic to lower its audio (for example)
		_prevSoundVolume = global.backgroundMusicVolume._;
		global.backgroundMusicVolume.AnimateTo(_prevSoundVolume * 0.25f, 0.5f);

		// -- Pause the game
		GlobalSystems.Get<PauseSystem>(true).isPaused._ = true;

		// Turn off the confirm menu and make sure the main menu is active
		confirmMenu.enabled = false;
		confirmMenu.gameObject.SetActive(false);
		mainPauseMenu.enabled = true;
		mainPauseMenu.gameObject.SetActive(true);

		confirmMenu.SetSound(sounds);

		// Listen for button menu clicks
		Connect(mainPauseMenu.buttonPressed, OnMainMenuClick);
		// Signals are connected through Disposer so they are released with this object.
		Connect(confirmMenu.exited, OnConfirmExited);
	}

	private void Start()
	{
		// Plays the intro and both button prompts once, then the repeating inactivity prompts.
		_script.Run(
			new Sequence(
				new PlaySndMan(sounds.GetSound("intro")),

				new Sequence(
					new Parallel(
						new PlaySndMan(sounds.GetSound("toKeepPlaying")),
						new CallFunction(mainPauseMenu.HighlightResume)
					),

					new Parallel(
						new PlaySndMan(sounds.GetSound("toQuit")),
						new CallFunction(mainPauseMenu.HighlightQuit)
					)
				),


				GetInactivity()


			)
		);
	}

	private void SetupSounds()
	{
		// One voice channel; the priorities on the two tap prompts decide which wins on that
		// channel.
		// It is the default channel, since the sounds below name none.
		sounds.CreateChannel("vo", 1, true, true);

		sounds.LoadLocalized("PauseScreen/PauseScreen_001", "intro");
		sounds.LoadLocalized("PauseScreen/PauseScreen_005_alt", "toKeepPlaying");
		sounds.LoadLocalized("PauseScreen/PauseScreen_005b", "toQuit");
		sounds.LoadLocalized("PauseScreen/PauseScreen_006", "tapToKeepPlaying").SetPriority(10);
		sounds.LoadLocalized("PauseScreen/PauseScreen_008", "tapToStopPlaying").SetPriority(11);
		sounds.LoadLocalized("PauseScreen/PauseScreen_009", "areYouSure");

		sounds.LoadLocalized("ProfileSelect/ProfileSelect_020", "yes");
		sounds.LoadLocalized("ProfileSelect/ProfileSelect_021", "no");
	}

	private void OnMainMenuClick(bool quitClicked)
	{
		// Unregister the main menu click, and listen for the confirmation menu now
		if (quitClicked)
		{
			// Stop the current inactivity script soon as the user taps.
			_script.Stop();

			sounds.GetChannel("vo").StopAll();

			// The confirmation menu is now active
			mainPauseMenu.enabled = false;
			confirmMenu.gameObject.SetActive(true);
			confirmMenu.enabled = true;

			// Main pause menu not active
			mainPauseMenu.enabled = false;
		}
		else
		{
			_script.Stop();

			// Resume the screen normally
			ResumeGameplay();
		}
	}

	private void OnConfirmExited(bool shouldExit)
	{
		if (shouldExit)
		{
			ExitGame();
		}
		else
		{
			// Exit the confirmation menu and go back to the main pause menu
			confirmMenu.enabled = false;
			confirmMenu.gameObject.SetActive(false);
			mainPauseMenu.enabled = true;

			// Start playing inactivity logic again
			PlayMainInactivity();
		}
	}

	private void PlayMainInactivity()
	{
		_script.Stop();
		_script.Run(GetInactivity());
	}

	/// <summary>
	/// Waits 6s, prompts both buttons, then repeats the prompts every 10s forever.
	/// </summary>
	private IAction GetInactivity()
	{
		Sequence buttons = new Sequence(

			new Parallel(
				new PlaySndMan(sounds.GetSound("tapToKeepPlaying")),
				new CallFunction(mainPauseMenu.HighlightResume)
			),

			new Parallel(
				new PlaySndMan(sounds.GetSound("tapToStopPlaying")),
				new CallFunction(mainPauseMenu.HighlightQuit)
			)
		);

		return new Sequence(
			new Delay(6f),
			buttons,
			new Delay(10f),

			new Repeat(
				new Sequence(
					buttons,
					new Delay(10f)),
				-1)
		);
	}

	private void ResumeGameplay()
	{
		// Both menus are disabled so further taps are ignored during the delay.
		mainPauseMenu.enabled = false;
		confirmMenu.enabled = false;

		_script.Run(
			new Sequence(

				// -- Wait just a tad for people who are quickly clicking resume, mashing
				// -- would make us call Destroy too quickly and not restore the music volume
				new Delay(1f),

				new CallFunction(() =>
				{
					RestoreMusicVolume();

					// Unpausing and destroying happen together, after the music restore starts.
					GlobalSystems.Get<PauseSystem>(true).isPaused._ = false;
					Destroy(gameObject);
				})
			)
		);
	}

	private void ExitGame()
	{
		mainPauseMenu.enabled = false;
		confirmMenu.enabled = false;

		_script.Run(
			new Sequence(
				
				new Delay(1f),

				new CallFunction(() =>
				{
					// The game is unpaused before the scene change so the next scene doesn't start
					// paused.
					GlobalSystems.Get<PauseSystem>(true).isPaused._ = false;

					RestoreMusicVolume();

					if (GlobalSystems.Get<DojoSystem>(true).isDojo._)
					{
						Preloader.Goto("DojoSelectScene");
					}
					else
					{
						Preloader.Goto("LevelSelectScene");
					}
				})
			)
		);

	}

	private void RestoreMusicVolume()
	{
		GlobalSoundSystem global = GlobalSystems.Get<GlobalSoundSystem>(true);
		// Restores the saved volume over 1s.
		global.backgroundMusicVolume.AnimateTo(_prevSoundVolume, 1f);
	}

	private void Update()
	{
		if (_script.running)
		{
			// Runs on unscaled time because the game is paused while this screen is shown.
			_script.Update(Time.unscaledDeltaTime, gameObject);
		}
	}
}
