/*
 * Ends a pizza launcher round and moves to the results scene. Outside dojo mode the round is
 * timed, and each Step drains a HUD timer fill from the game clock until roundTime runs out. In
 * dojo mode the round ends once EndGameDojo has counted three strikes. Either way spawning stops,
 * and Step then waits for the physics items and the vo channel before playing an outro. When that
 * playback completes, Step ends the session, takes a blurred screen capture and loads ResultsScene
 * once the capture signals it is done. Initialize must run before Step.
 */
using UnityEngine;
using UnityEngine.UI; // Required when Using UI elements.
using System;
using Bombe;
using LANNEVAN.Sound;

public class EndPizzaLauncherGameSystem : Disposable, IStepSystem, ISystem {
	private SystemManager _manager;
	private GameClockSystem _clock;
	private SimulatePhysicsSystem _physicsSystem;
	private SoundChannel _voChannel;

	public float roundTime = 60f;
	public bool endGame { get; private set; }

	private bool _gameComplete;
	private GameObject _HUDtimer;
	private Image _HUDImage;

	public float percentage { get; private set; }
	private Playback _exitPlayback;

	private bool _endGameDojo;
	private int _dojoStrikes = 0;
	protected Disposable _screenCapHandle;

	private ScoreUIPizzaLauncher _scoreUI;

	public EndPizzaLauncherGameSystem() : base() {
		percentage = 1f;
		endGame = false;
	}

	public void Initialize(SystemManager manager)
	{
		_manager = manager;

		// The game clock is fetched only outside dojo mode, so in dojo _clock stays null and only
		// the timed branch of Step reads it.
		if (!GlobalSystems.Get<DojoSystem>().isDojo)
        {
			_clock = manager.Get<GameClockSystem>();
		}
		_physicsSystem = manager.Get<SimulatePhysicsSystem>();

		var soundSys = manager.Get<SoundSystem>();
		if(soundSys != null) {
			_voChannel = soundSys.manager.GetChannel("vo");
		}
		
		// The timer is parented under ScoreUIPizzaLauncher. In dojo its background image is
		// hidden, and its first child's Image is the fill that Step drives.
		_HUDtimer = UnityEngine.Object.Instantiate(Resources.Load("HUDTimer") as GameObject);
		_HUDtimer.transform.SetParent(GameObject.Find("ScoreUIPizzaLauncher").transform);
        if (GlobalSystems.Get<DojoSystem>().isDojo)
        {
			_HUDtimer.GetComponent<Image>().enabled = false;
        }

		_HUDImage = _HUDtimer.transform.GetChild(0).GetComponent<Image>();

		RectTransform rt = _HUDtimer.GetComponent<RectTransform>();
		rt.anchoredPosition = new Vector2(-154, -57);
		rt.localScale = new Vector3(0.5f, 0.5f, 1f);

		_scoreUI = GameObject.Find("ScoreUIPizzaLauncher").GetComponent<ScoreUIPizzaLauncher>();
	}

	public void Step() {
		if (GlobalSystems.Get<DojoSystem>().isDojo)
        {
			if(_gameComplete) {
				return;
			}
			
			if (!_endGameDojo)
            {
				
			}
			else if(_endGameDojo)
            {
				// Goes on only when there are no simulated items, or their count equals the
				// children under ProjectileContainer, where PizzaLauncher puts each shot.
				if (_physicsSystem.items.Count == 0 || _physicsSystem.items.Count == GameObject.Find("ProjectileContainer").transform.childCount)
                {
					if(_voChannel == null || (_voChannel != null && _voChannel.numActivePlaybacks == 0)) 
                    {

						// The first step that meets these conditions starts the outro, and later
						// steps wait for it to report complete.
						if(_exitPlayback == null)
                        {
							if(_manager.Has<SoundSystem>()) 
							{
								bool zeroScore = false;
								SessionTrackingSystem sessionTracking = _manager.Get<SessionTrackingSystem>(false);
								if (sessionTracking != null)
								{
									// A round that scored nothing gets the zero-score outro
									// instead of the usual one.
									zeroScore = (sessionTracking.session.score == 0);
									sessionTracking.EndSession();
								}

								if (zeroScore)
								{
									// Zero score VO
									_exitPlayback = _manager.Get<SoundSystem>().manager.Play("gameplay_outro_zero");
								}
								else
								{
									// 1+ score VO
									_exitPlayback = _manager.Get<SoundSystem>().manager.Play("gameplay_outro");
								}
							} 
							else 
							{
								// Without a SoundSystem, SndMan.DUMMY_PLAYBACK becomes the exit
								// playback, so the ending still goes through the same complete
								// check.
								_exitPlayback = SndMan.DUMMY_PLAYBACK;
							}
						}
						else if(_exitPlayback.complete) 
						{
							// Setting _gameComplete makes every later Step return at once, so the
							// ending runs only once.
							_gameComplete = true;
							UnityEngine.Debug.Log("Round over!");
							_manager.Get<SessionTrackingSystem>().EndSession();
							ScreenCapSystem screenCap = GlobalSystems.Get<ScreenCapSystem>();
							// The one-shot handler is connected before CaptureBlurred starts, and
							// its handle is kept so Dispose can release it.
							_screenCapHandle = screenCap.completed.Connect(() => {
								UnityEngine.Debug.Log("Screen cap done!");
								Preloader.Goto("ResultsScene");
							}).Once();
							screenCap.CaptureBlurred(6, 1);
						}
					}
				}
			}
		}
		else {
			if(_gameComplete) {
				return;
			}
			
			if(!endGame) {
				// This is the fraction of the round left: with roundTime 60 and 15 seconds
				// elapsed, percentage is 0.75 and the fill shows 0.25.
				percentage = 1f-_clock.elapsedSeconds / roundTime;
				_HUDImage.fillAmount = 1 - percentage;
				if(percentage <= 0f) {
					endGame = true;
					_manager.Get<PizzaLauncherSpawnSystem>().enabled = false;
				}
			} else {
				if(_physicsSystem.items.Count == 0 || _physicsSystem.items.Count == GameObject.Find("ProjectileContainer").transform.childCount) {
					if(_voChannel == null || (_voChannel != null && _voChannel.numActivePlaybacks == 0)) {
						if(_exitPlayback == null) {
							if(_manager.Has<SoundSystem>()) {
								_exitPlayback = _manager.Get<SoundSystem>().manager.Play("gameplay_outro");
							} else {
								_exitPlayback = SndMan.DUMMY_PLAYBACK;
							}
						} else if(_exitPlayback.complete) {
							_gameComplete = true;
							UnityEngine.Debug.Log("Round over!");
							_manager.Get<SessionTrackingSystem>().EndSession();
							ScreenCapSystem screenCap = GlobalSystems.Get<ScreenCapSystem>();
							_screenCapHandle = screenCap.completed.Connect(() => {
								UnityEngine.Debug.Log("Screen cap done!");
								Preloader.Goto("ResultsScene");
							}).Once();
							screenCap.CaptureBlurred(6, 1);
						}
					}
				}
			}
		}

    }

	/// <summary>
	/// Called for a footbot that leaves the screen undefeated in dojo mode. Each call adds a
	/// strike, and the third one stops spawning and lets Step begin the ending.
	/// </summary>
	public void EndGameDojo()
	{
		_scoreUI.AddStrike();

		_dojoStrikes++;
		if (_dojoStrikes >= 3)
		{
			_manager.Get<PizzaLauncherSpawnSystem>().enabled = false;
			_endGameDojo = true;
		}
	}

	public void Dispose()
	{
		// Releases the screen-capture connection if the ending got that far.
		if(_screenCapHandle != null) {
			_screenCapHandle.Dispose();
		}

		_clock = null;
		_manager = null;
		_voChannel = null;
	}
}
