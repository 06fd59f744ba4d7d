/*
 * Drives the pipe puzzle mode from a persistent scene object. It loads each puzzle scene
 * additively, picks the next scene and difficulty, and reacts when a puzzle reports a result.
 * Awake creates a GameObject named "Communicator" with a SceneCommunicator before any puzzle scene
 * loads, and the level-system classes use that object to read settings and send results back. A
 * win goes through SceneCompleted to either NextLevel or the gameComplete signal, and a loss
 * reloads the same scene. In dojo mode the run ends instead from Update, once the timed end-game
 * system reports it is ready.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdditiveLoadPipes : MonoBehaviour
{
	
	public string[] tutorialLevels;
	public string[] pipeLevels;
	/// <summary>
	/// Name of the scene currently loaded additively. It is null until the first load and is
	/// compared against tutorialLevels to tell tutorial scenes from puzzle scenes.
	/// </summary>
	protected string _loadedScene;
    protected SceneCommunicator _communicator;
	protected Bombe.Disposable _sceneCompleteListener;
	/// <summary>
	/// Step counter fed to the difficulty switch in NextLevel. It stays 0 while tutorials play and
	/// goes back to 0 after the last step of an early playthrough.
	/// </summary>
	private int _level = 0; 
	/// <summary>
	/// Counts wins on non-tutorial scenes only; in adventure mode, reaching _levelsToComplete emits
	/// gameComplete.
	/// </summary>
	private int _levelsComplete = 0;
	private int _levelsToComplete = 3;
	private EndTimedGameSystem _endTimedGameSystem;
	/// <summary>
	/// Makes sure the dojo end sequence in Update starts only once.
	/// </summary>
	private bool _complete = false;

	//temporary custom audio stuffs
	public AudioSource m_sfxRotate;
	public AudioSource m_sfxWaterFlow;
	public AudioSource m_sfxHexCover;
	public AudioSource m_sfxHexReveal;
	public AudioSource m_sfxPipeWin;
	public AudioSource m_sfxPipeFail;
	public AudioSource m_sfxValveSpin;
	
	public TransitionAnimator m_transitionAnimator;

    [HideInInspector]
    public bool skipTutorial = false;
    [HideInInspector]
    public string levelName;

	/// <summary>
	/// Random orders of pipeLevels indices, built in Awake: randEasy holds 0 to 2, randMedium 3 to
	/// 5 and randHard 6 to 8.
	/// </summary>
	[HideInInspector]
	public System.Collections.Generic.List<int> randEasy;
	[HideInInspector]
	public System.Collections.Generic.List<int> randMedium;
	[HideInInspector]
	public System.Collections.Generic.List<int> randHard;

	protected bool _isDojo;

	[HideInInspector]
	public int playthrough = 0;

	/// <summary>
	/// Incorrect-guess count at the previous win, used to tell whether the latest puzzle was
	/// cleared without a failure.
	/// </summary>
	protected int _lastIncorrect = 0;

	/// <summary>
	/// Distractor IDs chosen for the current level by NextLevel: none, one random ID of 0 or 1, or
	/// both.
	/// </summary>
	public int[] enableDistractorID;
	
	public string loadedScene {
		get { return _loadedScene; }
	}

	public int levelsToComplete {
		get { return _levelsToComplete; }
	}

	private void Awake() {
		_isDojo = GlobalSystems.Get<DojoSystem>().isDojo._;

		if (!_isDojo) {
			// In adventure mode with no name set, falls back to the active scene's name, and drops
			// it again when StringLookup has no ID for it.
			if (string.IsNullOrEmpty(levelName)) { 
				levelName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
				Debug.Log(levelName);
				if ( StringLookup.GetID(levelName) == -1 ) {
					levelName = null;
				}
			}
	 	
			if (!string.IsNullOrEmpty(levelName)) { 
				// Any earlier saved play of this level skips the tutorial scenes.
				skipTutorial = (GlobalSystems.Get<SessionSystem>().saved.GetPlayCount(levelName) > 0);

				if (skipTutorial) {
					Debug.Log("Skipping tutorial");
				} else {
					Debug.Log("Not skipping tutorial");
				}
			}

		}

		// The communicator must exist before any puzzle scene loads, because the level-system
		// Awake methods find it with FindObjectOfType and other code finds it by the name
		// "Communicator".
		GameObject go = new GameObject();
		go.name = "Communicator";
		
		_communicator = go.AddComponent<SceneCommunicator>();
		// Kept so OnDestroy can disconnect SceneCompleted.
		_sceneCompleteListener = _communicator.completed.Connect(SceneCompleted );

		_communicator.mouserSwiped.Connect(MouserSwiped);

		randEasy = new System.Collections.Generic.List<int>();
		// Inserting each value at a random index from 0 to Count builds a random permutation. For
		// example, inserting 0, then 1 at index 0, then 2 at index 1 gives [1, 2, 0].
		for (int i = 0; i < 3; i++) {
			randEasy.Insert(UnityEngine.Random.Range(0, (randEasy.Count + 1)), i);
		}

		randMedium = new System.Collections.Generic.List<int>();
		for (int i = 3; i < 6; i++) {
			randMedium.Insert(UnityEngine.Random.Range(0, (randMedium.Count + 1)), i);
		}

		randHard = new System.Collections.Generic.List<int>();
		for (int i = 6; i < 9; i++) {
			randHard.Insert(UnityEngine.Random.Range(0, (randHard.Count + 1)), i);
		}

		// Dojo players and returning players go straight to the first puzzle level; first-time
		// adventure players start on tutorialLevels[0].
		if (GlobalSystems.Get<DojoSystem>().isDojo._) {
			NextLevel();
		}
		else if ( skipTutorial ) {
			NextLevel();
		}
		else {
			LoadLevel(tutorialLevels[0]);
		}

		OmnitureRequest.TrackState("Level_Play_PipePatch", new string[]{"siteSection", _isDojo ? "Dojo" : "Adventure" });
	}

	public void MouserSwiped(string triggeredBy, int amt) {
        // Records mouser swipes in the session under the pipeMouser tag.
        SystemManager lvlSys = transform.GetComponent<AdditivePipeLogicLevelSystems>().systems;
        SessionTrackingSystem ss = lvlSys.Get<SessionTrackingSystem>();
		
		ss.session.AddSwipe("pipeMouser", triggeredBy, amt);
	}

	protected void ReloadScene() {
		// Replays the same scene without touching _level, the seed or the distractor choice.
		SceneManager.UnloadScene(_loadedScene);
		SceneManager.LoadScene(_loadedScene,LoadSceneMode.Additive);
	}
	public void NextLevel() {
		// The unload leaves _loadedScene unchanged, so the tutorial check below still sees the old
		// name.
		if(_loadedScene != null){
			SceneManager.UnloadScene(_loadedScene);
		}
		
		// Finishing the first tutorial moves to the second without advancing _level or the seed;
		// any other scene advances both.
		if(_loadedScene == tutorialLevels[0]){
			_loadedScene = tutorialLevels[1];
		}else{
			_communicator.RandomizeSeed();
			_level++;
		}

		Debug.Log("LEVEL IS NOW "+_level+"(ACTUAL) : "+Mathf.CeilToInt(_level/2f));

		// While _level is still 0 the switch is skipped, and the second tutorial chosen above is
		// loaded.
		if(_level != 0){


			// Adventure mode uses _level directly, and since gameComplete is emitted after three
			// puzzle wins, only steps 1 to 3 are reached there. Dojo halves _level and rounds up,
			// so each step plays twice; for example, _level 5 gives ceil(2.5) = 3.
			switch(!_isDojo ? _level : Mathf.CeilToInt(_level/2f)){
			// Each case sets the shuffle count, a scene taken from the shuffled index lists, and
			// which distractors are on.
			case 1:
				_communicator.pipesToShuffle = 3;
				_loadedScene = pipeLevels[randEasy[0]];
				enableDistractorID = new int[]{};
				break;
			
			case 2:
				_communicator.pipesToShuffle = 4;
				_loadedScene = pipeLevels[randEasy[1]];
				enableDistractorID = new int[]{};
				break;
			
			case 3:
				_communicator.pipesToShuffle = 4;
				_loadedScene = pipeLevels[randEasy[2]];
				enableDistractorID = new int[]{};
			break;

			case 4:
				_communicator.pipesToShuffle = 4;
				_loadedScene = pipeLevels[randEasy[1]];
				enableDistractorID = new int[]{Random.Range(0, 2)};
			break;
			
			case 5:
				_communicator.pipesToShuffle = 4;
				_loadedScene = pipeLevels[randEasy[2]];
				enableDistractorID = new int[]{Random.Range(0, 2)};
				break;

			case 6:
				_communicator.pipesToShuffle = 5;
				_loadedScene = pipeLevels[randMedium[0]];
				enableDistractorID = new int[]{};
				break;
			
			case 7:
				_communicator.pipesToShuffle = 5;
				_loadedScene = pipeLevels[randMedium[1]];
				enableDistractorID = new int[]{};
				break;
			
			case 8:
				_communicator.pipesToShuffle = 6;
				_loadedScene = pipeLevels[randMedium[2]];
				enableDistractorID = new int[]{};
				break;
			
			case 9:
				_communicator.pipesToShuffle = 5;
				_loadedScene = pipeLevels[randMedium[0]];
				enableDistractorID = new int[]{Random.Range(0, 2)};
			break;
			
			case 10:
				_communicator.pipesToShuffle = 6;
				_loadedScene = pipeLevels[randMedium[1]];
				enableDistractorID = new int[]{Random.Range(0, 2)};
			break;
			
			case 11:
				_communicator.pipesToShuffle = 5;
				_loadedScene = pipeLevels[randMedium[2]];
				enableDistractorID = new int[]{0,1};
				break;

			case 12:
				_communicator.pipesToShuffle = 6;
				_loadedScene = pipeLevels[randHard[0]];
				enableDistractorID = new int[]{};
				break;
			
			case 13:
				_communicator.pipesToShuffle = 6;
				_loadedScene = pipeLevels[randHard[1]];
				enableDistractorID = new int[]{};
				break;
			
			case 14:
				_communicator.pipesToShuffle = 7;
				_loadedScene = pipeLevels[randHard[2]];
				enableDistractorID = new int[]{};
				break;
			
			case 15:
				_communicator.pipesToShuffle = 6;
				_loadedScene = pipeLevels[randHard[0]];
				enableDistractorID = new int[]{Random.Range(0, 2)};
			break;
			
			case 16:
				_communicator.pipesToShuffle = 7;
				_loadedScene = pipeLevels[randHard[1]];
				enableDistractorID = new int[]{Random.Range(0, 2)};
			break;
			
			// Last step of the table, counted as one playthrough. For the first two playthroughs
			// _level goes back to 0, so the next call restarts at step 1 with the same shuffled
			// orders; after that _level runs past 17 into default. In dojo this step is first
			// reached at _level 33, so it plays once.
			case 17:
				_communicator.pipesToShuffle = 6;
				_loadedScene = pipeLevels[randHard[2]];
				enableDistractorID = new int[]{0, 1};
				playthrough++;
				if(playthrough <= 2){
					_level = 0;
				}
				break;
			// Past the table, each level adds one pipe to the previous shuffle count and picks a
			// random scene from index 3 to the end of pipeLevels.
			default:
				_communicator.pipesToShuffle +=1;
				_loadedScene = pipeLevels[Random.Range(3, pipeLevels.Length)];
				enableDistractorID = new int[]{0,1};
				break;
			}
			
		}

		SceneManager.LoadScene(_loadedScene,LoadSceneMode.Additive);
	}

	/// <summary>
	/// Result overlays: the plain methods fade in with a result sound, and the Out variants stop
	/// the looping water flow, then fade out with the cover sound.
	/// </summary>
	public void TransitionSuccess(){
		m_transitionAnimator.Success();
		m_transitionAnimator.SetFadeIn();
		m_sfxPipeWin.Play();
		m_sfxHexReveal.Play();
	}

	public void TransitionSuccessOut() {
		m_sfxWaterFlow.loop = false;
		m_sfxWaterFlow.Stop ();
		m_transitionAnimator.Success();
		m_transitionAnimator.SetFadeOut();
		m_sfxHexCover.Play();
	}

	public void TransitionFail(){
		m_transitionAnimator.Fail();
		m_transitionAnimator.SetFadeIn();
		m_sfxPipeFail.Play();
		m_sfxHexReveal.Play();
	}

	public void TransitionFailOut() {
		m_sfxWaterFlow.loop = false;
		m_sfxWaterFlow.Stop ();
		m_transitionAnimator.Fail();
		m_transitionAnimator.SetFadeOut();
		m_sfxHexCover.Play();
	}

	/// <summary>
	/// Direct load used for the first tutorial; it unloads any current scene first and sets
	/// _loadedScene before loading.
	/// </summary>
	protected void LoadLevel(string level) {
		
		if(_loadedScene != null){
			SceneManager.UnloadScene(_loadedScene);
		}
		_loadedScene = level;
		SceneManager.LoadScene(_loadedScene,LoadSceneMode.Additive);
	}

	protected void SceneCompleted(bool didWin) {
        // Fetched on first use and then cached.
        if(_endTimedGameSystem==null){
            _endTimedGameSystem = transform.GetComponent<AdditivePipeLogicLevelSystems>().systems.Get<EndTimedGameSystem>();
        }

        SessionTrackingSystem ss = transform.GetComponent<AdditivePipeLogicLevelSystems>().systems.Get<SessionTrackingSystem>();
        Session session = ss.session;

        Debug.Log("Did we win? "+didWin);

		if (didWin) {
			// A wave counts only when no incorrect guess was added since the previous win. For
			// example, with _lastIncorrect at 1, incorrectGuesses of 1 adds a wave, but 2 does
			// not.
			if (_lastIncorrect== session.incorrectGuesses) {
				Debug.Log("Adding wave");
				session.waves++;
			}
			_lastIncorrect=session.incorrectGuesses;
			_levelsComplete++;

			// Tutorial wins are taken back, so only puzzle scenes count toward _levelsToComplete.
			foreach (var levelName in tutorialLevels) {
				if (_loadedScene==levelName) {
					_levelsComplete--;
					break;
				}
			}

			// Dojo runs never end here; they keep loading levels until Update ends them.
			if(!GlobalSystems.Get<DojoSystem>().isDojo._ && _levelsComplete >= _levelsToComplete){
				_communicator.gameComplete.Emit();
			}else{
				NextLevel();
			}
		}else{
            // A loss counts an incorrect guess, plays the fail fade-out and replays the same
            // scene.
            session.incorrectGuesses++;
            TransitionFailOut();
			ReloadScene ();//Load Level Again
		}
	}

	void Update() {
        if(_endTimedGameSystem==null){
            _endTimedGameSystem = transform.GetComponent<AdditivePipeLogicLevelSystems>().systems.Get<EndTimedGameSystem>();
        }
		// Once the dojo timer reports the end, input in the PipeSystem object is turned off, the
		// exit line plays (the fail variant when the score is 0), and gameComplete is emitted
		// after the line finishes.
		if (GlobalSystems.Get<DojoSystem>().isDojo._ && _endTimedGameSystem.dojoEndGameReady && !_complete) {
			_complete = true;
			//disable input
			var systems = GameObject.Find("PipeSystem").GetComponent<PipeLevelSystems>().systems;
			systems.Get<ProcessInputSystem>().enabled = false;
			m_transitionAnimator.Success();
			this.gameObject.AddComponent<Bombe.Script>()
				.DestroyOnComplete()
					.Run(new Bombe.Sequence (
						new Bombe.PlaySndMan(transform.GetComponent<AdditivePipeLogicLevelSystems>().sounds.GetSound(transform.GetComponent<AdditivePipeLogicLevelSystems>().systems.Get<SessionTrackingSystem>().session.score == 0 ? "dojo_exit_level_fail" : "dojo_exit_level")),
						new Bombe.CallFunction(() => {
							_communicator.gameComplete.Emit();
						})
					)
			);
		}
	}

	protected void OnDestroy() {
		// Disconnects the completion listener and destroys the communicator object created in
		// Awake, so it does not outlive this object.
		if (_sceneCompleteListener != null) {
			_sceneCompleteListener.Dispose();
		}
		if (_communicator != null && _communicator.gameObject != null) {
			Destroy(_communicator.gameObject);
		}

		OmnitureRequest.TrackState("Level_Complete_PipePatch", new string[]{"siteSection", _isDojo ? "Dojo" : "Adventure" });
	}

}
