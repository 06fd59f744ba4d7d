/*
 * Drives the voice-over, hints and level flow for the pipe game by listening to SceneCommunicator
 * signals. Initialize looks up the startup logic, sounds, clock and timing systems, then connects
 * handlers for completed, flowComplete, solved and flowed. Step counts steps of inactivity and
 * spawns hints, using PipeLayoutSystem for the nearest unsolved pipe or the start node. OnSolved
 * and OnFlowed track the solved and first-flow state. OnFlowComplete scores the level and
 * sequences the transition, and ChangedScene resets the per-level state and adjusts dojo round
 * times.
 */
using UnityEngine;
using Bombe;
using LANNEVAN.Sound;


/*
 * This system handles the voice-over audio for the pipe game.
 * 
 * It updates all voice instructions based off the context of the game presented to the player.
 * 
 * If the user is inactive for too long, the system suggests the next pipe (or the valve once the path is solved) by
 * queueing a voice over, a particle, and a hand hint at that node.
 */
public class PipeVOControlSystem : Disposable, IStepSystem, ISystem {
	public SndMan sounds;
	private bool _isFirstLevel = false;
	private AdditiveLoadPipes _startLogic;
	private SceneCommunicator _communicator;
	private GameClockSystem _clockSystem;
	private int _levelsToComplete;
	/// <summary>
	/// Cleared once a successful flow completes the level, which stops all inactivity hints until
	/// ChangedScene sets it again.
	/// </summary>
	private bool _checkInactive = false;
	private int _inactivePipeStep = 0;
	private int _inactiveValveStep = 0;
	private bool _isFirstFlow = false;
	private bool _isSolved = false;
	private bool _playedHumorous = false;
	private EndTimedGameSystem _endTimedGameSystem;
	private bool _completedLevel = false;
	/// <summary>
	/// This count starts at 1 and is incremented in OnFlowComplete each time another level follows.
	/// </summary>
	private int _levelsComplete = 1;
	private SessionTrackingSystem _tracker;
	/// <summary>
	/// This is latched so the end-approaching line plays once per system lifetime.
	/// </summary>
	private bool _endApproaching = false;

	public void Initialize(SystemManager manager){
		_startLogic = GameObject.Find ("StartupLogic").GetComponent<AdditiveLoadPipes> ();
		sounds = _startLogic.transform.GetComponent<SndMan> ();

		_communicator = GameObject.Find ("Communicator").GetComponent<SceneCommunicator> ();
		_communicator.completed.Connect(ChangedScene);
		_clockSystem = manager.Get<GameClockSystem>();
		_communicator.flowComplete.Connect (OnFlowComplete);
		_levelsToComplete = _startLogic.levelsToComplete;
		_endTimedGameSystem = _startLogic.transform.GetComponent<AdditivePipeLogicLevelSystems> ().systems.Get<EndTimedGameSystem> ();
		_tracker = _startLogic.transform.GetComponent<AdditivePipeLogicLevelSystems> ().systems.Get<SessionTrackingSystem>(false);

		// If the user selects Dojo from the menu (no level select), set the voice overs and music to the "first time" category
		if (GlobalSystems.Get<DojoSystem>().isDojo._ &&  !_communicator.didFirstLevel) {
			_endTimedGameSystem.roundTime = 45;
			sounds.Play("dojo_intro", 1.0F);
			if(!_completedLevel){
				_clockSystem.enabled = true;
			}
		}

		if (!GlobalSystems.Get<DojoSystem>().isDojo._ &&  !_communicator.didFirstLevel && _startLogic.skipTutorial) {
			sounds.Play("gameplay_intro", 1.0F);
		}
		
		_communicator.solved.Connect (OnSolved);
		_communicator.flowed.Connect (OnFlowed);
		_isFirstLevel = true;
		_checkInactive = true;
		_inactivePipeStep = 0;
		_inactiveValveStep = 0;
		_isFirstFlow = false;
		_isSolved = false;
	}

	public void ChangedScene(bool complete){
		bool isTut = IsTutorial ();

		// This branch runs only when the first easy level is loaded and the first level has not
		// yet been flowed.
		if (!_communicator.didFirstLevel && _startLogic.loadedScene == _startLogic.pipeLevels [_startLogic.randEasy [0]]) {
			if (GlobalSystems.Get<DojoSystem> ().isDojo._) {
				_clockSystem.enabled = true;
			}
			// OnSolved and OnFlowed stay connected from Initialize, as this system lives as long as
			// the host.
			if (!GlobalSystems.Get<DojoSystem> ().isDojo._) {
				_isFirstLevel = true;
			}
			Script script = _startLogic.gameObject.AddComponent<Script> ().UseFixedUpdate ().DestroyOnComplete ();
				
			if (_isFirstLevel && !_communicator.didFirstLevel) {
				script.Run (new Sequence (
					new Delay(0.25F), 
					new PlaySndMan(sounds.GetSound("gameplay_intro"), 1.0F)));
			}
		}
		// The dojo round time depends on playthrough: 45 on the first, 20 with faster music on the
		// second, then 2 less per level while it is at least 16. For example, 20 becomes 18, then
		// 16, then 14, and stays at 14.
		if (!isTut) {
			if (GlobalSystems.Get<DojoSystem> ().isDojo._) {
				if (_startLogic.GetComponent<AdditiveLoadPipes> ().playthrough == 0) {
					_endTimedGameSystem.roundTime = 45;
				} else if (_startLogic.GetComponent<AdditiveLoadPipes> ().playthrough == 1) {
					GlobalSystems.Get<GlobalSoundSystem> ().backgroundMusic.pitch = 1.25F;
					_endTimedGameSystem.roundTime = 20;
				} else if (_startLogic.GetComponent<AdditiveLoadPipes> ().playthrough == 2) {
					if (_endTimedGameSystem.roundTime >= 16) {
						_endTimedGameSystem.roundTime -= 2;
					}
				}
				_clockSystem.enabled = true;
			}
			_checkInactive = true;
			_inactivePipeStep = 0;
			_inactiveValveStep = 0;
			_isFirstFlow = false;
			_isSolved = false;
		}
	}
	/// <summary>
	/// Called from ProcessPipeSwipeSystem.RotatePipe, so each rotation restarts both inactivity
	/// counters.
	/// </summary>
	public void ResetInactivityStep(){
		_inactivePipeStep = 0;
		_inactiveValveStep = 0;
	}

	public void Step () {
		if (_checkInactive && !_isSolved) {
			_inactivePipeStep++;

			// After more than 600 steps without a reset, it plays one of two prompts (Random.Range
			// over ints gives 1 or 2) and hints the pipe chosen by GetClosestUnsolved. The counter
			// then restarts, so the hint repeats.
			if(_inactivePipeStep > 600) {
				sounds.Play("gameplay_inactiverotate" + Random.Range(1, 3), 1.0F);

				PipeLayoutSystem pipeLayoutSystem = GameObject.Find("PipeSystem").GetComponent<PipeLevelSystems>().systems.Get<PipeLayoutSystem>();
				// GetClosestUnsolved runs Solve, which emits solved and so also resets these
				// counters through OnSolved.
				PipeNode node = pipeLayoutSystem.GetClosestUnsolved();

				if (node != null) {
					// Instantiate particle FX at new node
					var particle = Object.Instantiate(Resources.Load("PipeParticleHint")) as GameObject;
					particle.transform.SetParent(node.transform);
					particle.transform.localPosition = new Vector3 (0, 0, -1);
					particle.transform.eulerAngles = Vector3.zero;
					particle.transform.localScale = Vector3.one;

					// Instantiate hand instruction
					var hand = Object.Instantiate(Resources.Load("PipeHintHandAutoDelete")) as GameObject;
					hand.transform.localEulerAngles = new Vector3(0, 0, 0);
					hand.transform.localScale = new Vector3(1, 1, 1);
					hand.transform.localPosition = new Vector3(node.transform.position.x - 0.30F, node.transform.position.y - 1.75F, -4);
				} 

				Debug.Log("Inactivity pipe triggered.");
				_inactivePipeStep = 0;
			}
		}
		// If the game is solved but nothing is happening (waiting for the user to press the valve) -- trigger a hint on the valve
		else if (_checkInactive && _isSolved) {
			_inactiveValveStep++;

			if(_inactiveValveStep > 600) {
				sounds.Play("gameplay_failvalve", 1.0F);

				PipeLayoutSystem pipeLayoutSystem = GameObject.Find("PipeSystem").GetComponent<PipeLevelSystems>().systems.Get<PipeLayoutSystem>();
				PipeNode node = pipeLayoutSystem.start;

				if (node != null) {
					// Instantiate particle FX at new node
					var particle = Object.Instantiate(Resources.Load("PipeParticleHint")) as GameObject;
					particle.transform.SetParent(node.transform);
					particle.transform.localPosition = new Vector3 (0, 0, -1);
					particle.transform.eulerAngles = Vector3.zero;
					particle.transform.localScale = Vector3.one;
					
					// Instantiate hand instruction
					var hand = Object.Instantiate(Resources.Load("PipeHintHandAutoDelete")) as GameObject;
					hand.transform.localEulerAngles = new Vector3(0, 0, 0);
					hand.transform.localScale = new Vector3(1, 1, 1);
					hand.transform.localPosition = new Vector3(node.transform.position.x - 0.30F, node.transform.position.y - 1.75F, -4);
				} 
				
				Debug.Log("Inactivity valve triggered.");
				_inactiveValveStep = 0;
			}
		}
		// The line plays once elapsed time passes two thirds of roundTime; with roundTime 45 that
		// is after 30 seconds.
		if (!_endApproaching && _startLogic.transform.GetComponent<AdditivePipeLogicLevelSystems> ().systems.Get<GameClockSystem> ().elapsedSeconds > _endTimedGameSystem.roundTime / 1.5F) {
			_endApproaching = true;
			sounds.Play("dojo_end_approaching", 1.0F);
		}
	}

	private void OnSolved(bool isTrue){
		_inactivePipeStep = 0;
		_inactiveValveStep = 0;
		if (isTrue == true) {
			_isSolved = true;

			// Random.Range(0, 3) returns 0 to 2, so the threshold is 1 to 3 and is re-rolled on
			// each solve. Since _levelsComplete starts at 1, the humorous line never plays on the
			// first level.
			if (!_playedHumorous && _levelsComplete > 1 + Random.Range(0, 3)) {
				_playedHumorous = true;
				sounds.Play("gameplay_humorous", 1.0F);
			}
		} else {
			_isSolved = false;
		}
	}

	private void OnFlowed(bool isTrue){
		// Success is announced only for the first flow of a solved level. A failed flow pauses the
		// clock, then after 1 second resumes it, runs the fail transition and plays one of three
		// fail lines.
		if (isTrue == true && _isSolved == true && _isFirstFlow == false) {
			_completedLevel = true;
			_checkInactive = false;
			sounds.Play("gameplay_success", 1.0F);
		} else if(isTrue == false){

			_endTimedGameSystem.PauseTime(true);
			Script script = Camera.main.gameObject.AddComponent<Script> ().UseFixedUpdate ().DestroyOnComplete ();
			script.Run (new Sequence (
				new Delay (1),
				new CallFunction (() => {
					_endTimedGameSystem.PauseTime(false);
					_startLogic.TransitionFail ();
					sounds.Play("gameplay_fail" + Random.Range(1, 4), 1.0F);
				})
			));
		}

		// Only the first flow of each level marks the first level done and stops the clock;
		// ChangedScene clears _isFirstFlow for non-tutorial levels.
		if (_isFirstFlow == false) {
			_isFirstFlow = true;
			if (_isFirstLevel && !_communicator.didFirstLevel) {
				_communicator.didFirstLevel = true;
			}
			_clockSystem.enabled = false;
		}
	}

	private void OnFlowComplete()
	{
		bool isTut = IsTutorial ();

		// Tutorial levels skip scoring and call ChangedScene(true) directly after advancing.
		if (isTut) {
			Script script = _startLogic.gameObject.AddComponent<Script>().UseFixedUpdate().DestroyOnComplete();
			script.Run(new Sequence(
				new CallFunction(() => { _startLogic.TransitionSuccess();}),
				new Delay (1.5F),
				new CallFunction(() => { _startLogic.GetComponent<AdditiveLoadPipes>().NextLevel (); _startLogic.TransitionSuccessOut(); ChangedScene(true);})
			));
		} else {
			_communicator.scored.Emit (1);
			if(_tracker != null && _tracker.session != null) _tracker.session.score++;
			// Play continues while levels remain, or in dojo until EndTimedGameSystem reports it
			// is ready to end. Otherwise only the exit line plays.
			if (_levelsComplete < _levelsToComplete || (GlobalSystems.Get<DojoSystem> ().isDojo._ && !_endTimedGameSystem.dojoEndGameReady)) {
				_levelsComplete++;
				_endTimedGameSystem.PauseTime(true);
				Script script = _startLogic.gameObject.AddComponent<Script> ().UseFixedUpdate ().DestroyOnComplete ();
				script.Run (new Sequence (
					new Delay (1.5F),
					new CallFunction (() => { _startLogic.TransitionSuccess();	}),
					new PlaySndMan (sounds.GetSound ((!GlobalSystems.Get<DojoSystem> ().isDojo._ && _tracker != null && _tracker.session != null && _tracker.session.score == 1) ? "gameplay_puzzleout3" : "gameplay_puzzleout" + Random.Range(1, 3)), 1.0F),
					new Delay (0.25F),
					new CallFunction (() => { _endTimedGameSystem.ResetTime(); _startLogic.TransitionSuccessOut(); _completedLevel = false;}),
					new PlaySndMan(sounds.GetSound("gameplay_puzzlein" + Random.Range(1, 3)), 1.0F)
				));
			} else {
				sounds.Play("exit_level", 1.0F);
			}
		}
	}

	protected bool IsTutorial()
	{
		foreach(string level in _startLogic.tutorialLevels) {
			if(_startLogic.loadedScene == level) {
				return true;
			}
		}
		
		return false;
	}

	public void Dispose(){
	}

}
