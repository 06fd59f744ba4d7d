/*
 * Runs the round timer for timed modes and drives the end of the round. Initialize builds a HUD
 * timer whose look depends on the mode: a dojo with a communicator, a dojo with saucer swiping, or
 * a normal round. It also connects one-shot signals that can end the game early. Step turns the
 * clock's elapsed seconds into the remaining fraction and fills the timer. At zero it ends the
 * game, switches a portal level to its final waves, or flags dojoEndGameReady for the dojo
 * variants, whose end then comes from GameCompleteDojo or the communicator. After endGame it waits
 * for physics items and voice lines to finish, plays "exit_level", captures the screen and loads
 * the results scene.
 */
using UnityEngine;
using LANNEVAN.Sound;
using Bombe;
public class EndTimedGameSystem : Bombe.Disposable, IStepSystem, ISystem
{
	private SystemManager _manager;
	private GameClockSystem _clock;
	private SimulatePhysicsSystem _physicsSystem;
	private SoundChannel _voChannel;
	/// <summary>
	/// Round length in seconds; percentage reaches zero when the clock's elapsedSeconds equals
	/// this.
	/// </summary>
	public float roundTime = 60f;
	private bool _gameComplete;

	private GameObject _HUDtimer;
	private UnityEngine.UI.Image _HUDImage;

	private Playback _exitPlayback;

	private SceneCommunicator _communicator;
	/// <summary>
	/// Raised when the timer runs out in the communicator or saucer variants; this class does not
	/// end the round for them itself.
	/// </summary>
	public bool dojoEndGameReady;
	protected GenerateSaucerSystem _saucerGenerator;

	private bool _isPortalLevel;

	private bool _endPortal;

	public bool endGame
	{
		get;
		private set;
	}

	/// <summary>
	/// Fraction of the round left, from 1 at the start down to 0 or below; the HUD fill shows 1
	/// minus this.
	/// </summary>
	public float percentage
	{
		get;
		private set;
	}

	public EndTimedGameSystem()
	{
		percentage = 1f;
		endGame = false;
	}
	public void Initialize(SystemManager manager)
	{
		_manager = manager;
		_clock = manager.Get<GameClockSystem>(true);
		_physicsSystem = manager.Get<SimulatePhysicsSystem>(false);
		var sndSystem = manager.Get<SoundSystem>(false);
		if(sndSystem != null)
			_voChannel = sndSystem.manager.GetChannel("vo");
		
		// The communicator is looked up only when PipeVOControlSystem is present, and its
		// gameComplete signal sets endGame directly.
		if(_manager.Has<PipeVOControlSystem>()){
			
			_communicator = GameObject.Find("Communicator").GetComponent<SceneCommunicator>();
			_communicator.gameComplete.Connect(()=> { endGame = true; }).Once();
			dojoEndGameReady = false;
			Debug.Log(_communicator);
		}
		
		
		if(GlobalSystems.Get<DojoSystem>(true).isDojo._)
		{
			if(_manager.Has<PipeVOControlSystem>()){
				_HUDtimer = GameObject.Instantiate(Resources.Load("TimerTextDojoPrefab") as GameObject);
				_HUDtimer.transform.SetParent(GameObject.Find("CanvasOverlay").transform);
				_HUDtimer.transform.SetAsFirstSibling();
				_HUDImage = _HUDtimer.transform.FindChild("Fill").GetComponent<UnityEngine.UI.Image>();
				RectTransform r = _HUDtimer.GetComponent<RectTransform>();
				r.anchoredPosition = new Vector2(641f, -79f);
				r.localScale = new Vector3(1, 1, 1);
        
			}else if(_manager.Has<ProcessSaucerSwipeSystem>()){
				_saucerGenerator = manager.Get<GenerateSaucerSystem>(true);
				_HUDtimer = GameObject.Instantiate(Resources.Load("TimerTextDojoPrefab") as GameObject);
				_HUDtimer.transform.SetParent(GameObject.Find("CanvasOverlay").transform);
				_HUDtimer.transform.SetAsFirstSibling();
				_HUDImage = _HUDtimer.transform.FindChild("Fill").GetComponent<UnityEngine.UI.Image>();
				// The saucer variant builds the dojo timer but keeps it invisible.
				_HUDtimer.GetComponent<CanvasGroup>().alpha = 0;
				RectTransform r = _HUDtimer.GetComponent<RectTransform>();
				r.anchoredPosition = new Vector2(641f, -79f);
				r.localScale = new Vector3(1, 1, 1);
			}
		}
		else
		{
			_HUDtimer = GameObject.Instantiate(Resources.Load("HUDTimer") as GameObject);
			_HUDtimer.transform.SetParent(GameObject.Find("ScoreUI").transform);
			// Here the fill image is the prefab's first child, whereas the dojo prefab's fill is
			// found by the name "Fill".
			_HUDImage = _HUDtimer.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>();
			RectTransform r = _HUDtimer.GetComponent<RectTransform>();
			r.anchoredPosition = new Vector2(-155.5f, -56f);
			r.localScale = new Vector3(.5f, .5f, 1);
		}
		
		// A level counts as a portal level when a "PortalObject" exists. Its completion signal
		// ends the game, disables the sword and stops spawning.
		_isPortalLevel = GameObject.Find("PortalObject") != null;
		if(_isPortalLevel)
		{

			GameObject.Find("PortalObject").GetComponent<PortalObject>().signalPortalComplete.Connect(()=>{
				Debug.Log("ENDING GAME");
				endGame = true; 
				_manager.Get<SwordSystem>(true).Disable();
				_manager.Get<SpawnWaveSystem>(true).enabled = false;
			}).Once();
		}
	}
	public void HideTimer(bool hide = true)
	{
		// Toggles the Image on the timer's root object, not the fill image.
		_HUDtimer.GetComponent<UnityEngine.UI.Image>().enabled = !hide;
	}
	
	bool _paused;
	public void PauseTime(bool shouldPause = true)
	{
		// Pausing is ignored once the round has ended, so the end sequence cannot be frozen; unpausing always
		// goes through.
		if(!endGame || !shouldPause)
		{
			_paused = shouldPause;
		}
	}
	
	/// <summary>
	/// Restarts the round by clearing the pause, zeroing the shared clock and emptying the fill;
	/// the next Step recomputes percentage as 1.
	/// </summary>
	public void ResetTime()
	{
		_paused = false;
		percentage = 0;
		_clock.elapsedSeconds = 0;
		_HUDImage.fillAmount = percentage;
	}

	public void Step()
	{
		// While paused, Step stops reading the clock, but GameClockSystem still advances
		// elapsedSeconds, so the fill jumps ahead on resume.
		if(_gameComplete || _paused) return;
		if(!endGame)
		{
			// For example, 45 seconds elapsed of 60 gives 0.25 left and a fill of 0.75.
			percentage = 1 - _clock.elapsedSeconds  / roundTime;
			if(_HUDImage != null)
			{
				_HUDImage.fillAmount = 1-percentage;
			}
			if(percentage <= 0f)
			{
				// Only the non-dojo path ends the game here. A portal level instead swaps to its
				// final waves once and waits for the portal signal.
				if(_communicator == null && _saucerGenerator == null){
					if(!_isPortalLevel)
					{
						_manager.Get<SwordSystem>(true).Disable();
						endGame = true; 
					}
					else if(!_endPortal)
					{
						_endPortal = true;
						SpawnWaveSystem spawnSystem = _manager.Get<SpawnWaveSystem>(true);
						spawnSystem.RemoveWave<ScatterWave>();
						spawnSystem.RemoveWave<HorizontalWave>();
						spawnSystem.AddWave<ScatterWave>(1);
						spawnSystem.AddWave<PowerCellWave>(3);
					}
				}else if(_communicator != null && !dojoEndGameReady){
					dojoEndGameReady = true;
				}else if(_manager.Has<ProcessSaucerSwipeSystem>() && !dojoEndGameReady){
					Debug.Log("DOJOENDGAMEREADY");
					dojoEndGameReady = true;
				}
			
				// At time-out, spawning stops in every variant except portal levels, which keep
				// spawning their final waves.
				if(_manager.Has<SpawnWaveSystem>() && !_isPortalLevel)
				{
					_manager.Get<SpawnWaveSystem>(true).enabled = false;
				}
			}
		}
		
		else if(_physicsSystem == null || _physicsSystem.items.Count == 0)
		{
			if(_voChannel == null || (_voChannel != null && _voChannel.numActivePlaybacks == 0))
			{
				// The first pass starts the exit sound. Without a SoundSystem,
				// SndMan.DUMMY_PLAYBACK is used so later steps still reach the completion check.
				if(_exitPlayback == null)
				{
					if(_manager.Has<SoundSystem>())
			        {
						_exitPlayback = _manager.Get<SoundSystem>(true).manager.Play("exit_level");
            		}
					else
					{
						_exitPlayback = SndMan.DUMMY_PLAYBACK;
					}
				}
				else if(_exitPlayback.complete._ &&  _screenCapHandle == null) 
				{
					
					_gameComplete = true;
					
					_manager.Get<SessionTrackingSystem>(true).EndSession();
					
					Debug.Log ("Round over!");
					ScreenCapSystem cap = GlobalSystems.Get<ScreenCapSystem>(true);
					
					_screenCapHandle = cap.completed.Connect (()=>{
						Debug.Log ("Screen cap done!");
						// Puts the background music pitch back to 1 before leaving the scene.
						if(GlobalSystems.Get<GlobalSoundSystem>(true) != null && GlobalSystems.Get<GlobalSoundSystem>(true).backgroundMusic != null)
			{
                GlobalSystems.Get<GlobalSoundSystem>(true).backgroundMusic.pitch = 1f;
			}
						Preloader.Goto("ResultsScene");
					}).Once(); 
					
					cap.CaptureBlurred(6, 1);
				}
			}
		}
	
	}
	
	/// <summary>
	/// Ends the round for the dojo variants; the next unpaused Step then starts the exit sequence.
	/// </summary>
	public void GameCompleteDojo(){
		endGame = true;
	}
	
	Disposable _screenCapHandle;
	public void Dispose()
	{
		if(_screenCapHandle != null)
			_screenCapHandle.Dispose ();
		_clock = null;
		_manager = null;
		_voChannel = null;
	}
}
