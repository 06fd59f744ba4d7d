/*
 * Runs the voice script for the tutorial scenes. Initialize checks whether the loaded scene is
 * PipeScene_Tutorial_01. In that scene mouse input stays off and recorded playback input is
 * switched on partway through the intro; in other scenes the system listens to the communicator's
 * solved and flowed signals. Step starts the script at frame 60 and, in later tutorials, repeats a
 * prompt every 20 seconds until the puzzle is completed.
 */
using UnityEngine;
using Bombe;
using LANNEVAN.Sound;

public class PipeTutorialSystem : Bombe.Disposable, IStepSystem, ISystem {
	private SystemManager _manager;

	public SndMan sounds;

	bool _isFirstTutorial;
	bool _tutorialComplete = false;
	float _elapsed = 0;
	bool _isSolved = false;
	bool _isFirstFlow= false;

	Bombe.Disposable signalSolved;
	Bombe.Disposable signalFlowed;
	
	public void Initialize(SystemManager manager) {

		_isFirstTutorial = GameObject.Find ("StartupLogic").GetComponent<AdditiveLoadPipes>().loadedScene=="PipeScene_Tutorial_01";
		_manager = manager;
		sounds = Camera.main.GetComponent<SndMan>();

		_manager.Get<MouseInputSystem>().enabled = !_isFirstTutorial;
		_manager.Get<CanvasTutorialHandSystem>().m_drawHand = _isFirstTutorial;

		if(_isFirstTutorial) {
			// Kept off until the intro script turns it on after tutorial_intro2.
			_manager.Get<PlaybackInputSystem>().enabled = false;
		}else{
			SceneCommunicator com =GameObject.Find("Communicator").GetComponent<SceneCommunicator>();
			signalSolved = com.solved.Connect(OnSolved);
			signalFlowed = com.flowed.Connect(OnFlowed);
			Debug.Log("connected");
		}
	}
	
	public void Step() {
		if(_manager.frameNum == 60) {
			// The script runs on a component added to the main camera, steps in FixedUpdate and
			// removes itself when finished.
			var script = Camera.main.gameObject.AddComponent<Script>().UseFixedUpdate().DestroyOnComplete();
			if(_isFirstTutorial) {
				
				script.Run(new Sequence(
					new PlaySndMan(sounds.GetSound("tutorial_intro"),1,false),
					new Delay(0.5f),
					new PlaySndMan(sounds.GetSound("tutorial_intro2"),1,false),
					new Delay(0.5f),
					new CallFunction(()=>{_manager.Get<PlaybackInputSystem>().enabled = true;
						sounds.Play("tutorial_instruction1",1);}),
					new Delay(4),
					new CallFunction(()=>{
                        sounds.Play("tutorial_instruction2",1);
                    }),
					
					new Delay(3.0f),
					new CallFunction(()=>{_manager.Get<CanvasTutorialHandSystem>().m_drawHand = false;})
				));
			}else{
				script.Run(new Sequence(
					new PlaySndMan(sounds.GetSound("tutorial_youtryit"),1,false),
					new PlaySndMan(sounds.GetSound("tutorial_ifconnected"),1,false)
				));
			}
		}
		_elapsed+=_manager.stepDeltaTime;
		// Later tutorials repeat tutorial_youtryitalt each time more than 20 seconds of step time
		// pass. For example, at about 20.02 s the clip plays and the count restarts from 0.
		if(!_isFirstTutorial && !_tutorialComplete && _elapsed>20){
			_elapsed = 0;
			sounds.Play("tutorial_youtryitalt",1);
		}
	}

	void OnSolved(bool isTrue){
		if(isTrue){
			_isSolved = true;
		}else{
			_isSolved = false;
		}
	}

	void OnFlowed(bool isTrue){
		// Completion needs a flow after a solve; only the first such flow plays the outro and
		// stops the repeated prompt.
		if(isTrue && _isSolved && !_isFirstFlow){
			_isFirstFlow = true;
			_tutorialComplete = true;
			Debug.Log("completed!");
			sounds.Play("tutorial_outro",1);

		}else if(!isTrue){
			Debug.Log("failed!");
			GameObject.Find("StartupLogic").GetComponent<AdditiveLoadPipes>().TransitionFail();

            sounds.Play("gameplay_fail"+Random.Range(1,4),1);
        }
	}

	public void Dispose() {
		// Both signals are connected together in Initialize, so checking one covers both.
		if(signalFlowed != null){
			signalSolved.Dispose();
			signalFlowed.Dispose();
		}
	}
	
}
