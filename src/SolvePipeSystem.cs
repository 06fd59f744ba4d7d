/*
 * Plays back a pipe puzzle solve as a timed script and reports the result. When
 * ProcessPipeSwipeSystem flags a solve and nothing is animating, Step calls PipeLayoutSystem.Solve
 * and builds one Sequence over the resulting queue of pipe nodes. It pumps that sequence on every
 * Step with the manager's step time. When the sequence ends, completed emits whether the puzzle
 * was solved. A SceneCommunicator on the Communicator object, when present, receives flow signals
 * as each pipe plays.
 */
using UnityEngine;
using Bombe;
using LANNEVAN.Sound;

public class SolvePipeSystem : Disposable, IStepSystem, ISystem {
	protected ProcessPipeSwipeSystem _pipeSwipes;
	protected PipeLayoutSystem _pipeLayout;
	protected int _currentIndex;
	
	public Signal<bool> completed { get; protected set; }
	
	public bool animating;
	protected ScriptRunner _script;

	protected SystemManager _manager;
	protected SceneCommunicator _communicator;
	
	public SolvePipeSystem() : base() {
		completed = new Signal<bool>();
	}
	
	public void Initialize(SystemManager manager) {
		_manager = manager;
		_pipeSwipes = manager.Get<ProcessPipeSwipeSystem>();
		_pipeLayout = manager.Get<PipeLayoutSystem>();
		_script = new ScriptRunner();

		if(GameObject.Find("Communicator") != null && GameObject.Find("Communicator").GetComponent<SceneCommunicator>() != null)
		{
			_communicator = GameObject.Find("Communicator").GetComponent<SceneCommunicator>();
		}
	}
	
	public void Step() {
		// Once animating is set, further solve triggers are ignored while it stays true.
		if(!animating && _pipeSwipes.solveTriggered) {
		UnityEngine.Debug.Log("Solving!");
		
		_pipeLayout.Solve();
		_currentIndex = 0;
			animating = true;
			Sequence seq = new Sequence();
			for(int i = 0; i < _pipeLayout.queue.Count; i++) {
				// The valve sound plays right away while the sequence is built, and the water
				// sound is queued to play with the second pipe.
				if (i == 0 && GameObject.Find("StartupLogic"))
				{
					GameObject.Find("StartupLogic").GetComponent<AdditiveLoadPipes>().m_sfxValveSpin.Play();
				}

				if (i == 1 && GameObject.Find("StartupLogic"))
				{
					seq.Add(new CallFunction(() => GameObject.Find("StartupLogic").GetComponent<AdditiveLoadPipes>().m_sfxWaterFlow.Play()));
				}

				// node and anim are declared inside the loop, so each queued lambda acts on its
				// own pipe.
				PipeNode node = _pipeLayout.queue[i];
				Animator anim = node.GetComponentInChildren<Animator>();
				if(anim != null) {
					seq.Add(new CallFunction(() => {
						if(node.transform.FindChild("PipeMOUSER") != null)
						{
							node.transform.FindChild("PipeMOUSER").GetComponent<Swipeable>().ForceSwipe();
						}

						// A flipped pipe plays Reverse, and a second animator layer gets the
						// opposite clip.
						anim.Play(!node.flipped ? "Forward" : "Reverse");
						if(anim.layerCount > 1) {
							anim.Play(!node.flipped ? "Reverse" : "Forward", 1);
						}
					}));
					seq.Add(new Delay(0.25f));
					seq.Add(new CallFunction(() => {
						if(_communicator != null) {
							_communicator.flowed.Emit(true);
						}
					}));
				}
				else {
					// A pipe without an Animator shrinks to half size over 0.3 seconds.
					seq.Add(new ScaleTo(node.transform, 0.5f, 0.5f, 0.3f, Ease.QuadIn));
				}

				if(i == _pipeLayout.queue.Count - 1) {
					// On the last pipe, a failed solve emits flowed(false) and shows the spout at
					// the end the water leaves from, while a solved puzzle emits flowComplete.
					// Both cases then hold for three seconds.
					if(!_pipeLayout.didSolvePuzzle) {
						seq.Add(new CallFunction(() => {
							if(_communicator != null) {
								_communicator.flowed.Emit(false);
							}

							Transform spout = node.transform.Find(node.flipped ? "Spout_Start" : "Spout_End");
							if(spout != null) {
								spout.gameObject.SetActive(true);
							}
						}));
					}
					else {
						seq.Add(new CallFunction(() => {
							if(_communicator != null) {
								_communicator.flowComplete.Emit();
							}
						}));
					}
					seq.Add(new Delay(3f));
				}
			}
			seq.Add(new CallFunction(SolverDone));
			_script.Run(seq);
		}
		
		// pump script
		if(_script.running) {
			_script.Update(_manager.stepDeltaTime);
		}
	}

	protected void SolverDone() {
		completed.Emit(_pipeLayout.didSolvePuzzle);
	}

	public void Dispose() {
		_script.Stop();
		_manager = null;
		_pipeSwipes = null;
		_pipeLayout = null;
	}
}
