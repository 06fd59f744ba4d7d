/*
 * Turns tap and swipe input into pipe rotations and detects when the player activates the start
 * node to run the flow. Each Step reads taps first, then swipes. A tap or swipe on the start node
 * sets solveTriggered, and in that step and every later step no further taps or swipes are
 * handled. RotatePipe advances a node's state and animates it along the shorter arc with one
 * ScriptRunner per node, and the runners are ticked at the end of Step. When an animation finishes
 * it calls PipeLayoutSystem.GetClosestUnsolved, which re-runs Solve and emits the solved signal.
 */
using UnityEngine;
using Bombe;
using System.Collections.Generic;

/**
 * Process swipes to rotate pipes and trigger the flow solution.
 */
public class ProcessPipeSwipeSystem: Disposable, IStepSystem, ISystem {
	/// <summary>
	/// Once this flag is true, both loops below get a count of 0, so input stays ignored until
	/// something else clears it.
	/// </summary>
	public bool solveTriggered;
	public bool enabled = true;
	protected ProcessSwipesSystem _swipeSystem;
	protected ProcessTapSystem _tapSystem;
	protected PipeLayoutSystem _pipeLayout;
	protected SystemManager _manager;
	protected Dictionary<PipeNode, ScriptRunner> _scripts = new Dictionary<PipeNode, ScriptRunner>();

	public void Initialize(SystemManager manager){
		_swipeSystem = manager.Get<ProcessSwipesSystem>();
		_pipeLayout = manager.Get<PipeLayoutSystem>();
		_tapSystem = manager.Get<ProcessTapSystem>();
		_manager = manager;
	}

	public void Step () {
		if(enabled == false) {
			return;
		}
		
		if(_tapSystem != null && _tapSystem.tapped.Count > 0) {
			// Start-node detection happens before rotation, so the input that triggers the solve
			// rotates nothing in that step.
			int m = (solveTriggered == false) ? _tapSystem.tapped.Count : 0;
			while(m-- > 0) {
				Tappable tappable = _tapSystem.tapped[m];
				
				if(tappable.gameObject.Equals(_pipeLayout.start.gameObject)) {
					solveTriggered = true;
					break;
				}
				
			}
			
			m = (solveTriggered == false) ? _tapSystem.tapped.Count : 0;
			while(m-- > 0) {
				Tappable tappable = _tapSystem.tapped[m];
				
				var comp = tappable.GetComponent<PipeNode>();
				
				if(comp == null) {
					continue;
				}
				RotatePipe(comp);
			}
			
		}

		if(_swipeSystem.swipesTriggered.Count > 0) {
			int i = (solveTriggered == false) ? _swipeSystem.swipesTriggered.Count : 0;
			while(i-- > 0) {
				Swipeable swipeable = _swipeSystem.swipesTriggered[i];
				
				if(swipeable.gameObject.Equals(_pipeLayout.start.gameObject)) {
					solveTriggered = true;
					break;
				}
				
			}
			
			i = (solveTriggered == false) ? _swipeSystem.swipesTriggered.Count : 0;
			while(i-- > 0) {
				Swipeable swipeable = _swipeSystem.swipesTriggered[i];
				
				var comp = swipeable.GetComponent<PipeNode>();
				
				if(comp == null) {
					continue;
				}
				
				// The short cooldown lets the same pipe be swiped again almost at once.
				swipeable.cooldownTime = 0.01F;
				
				RotatePipe(comp);
			}

		}

		// Animations run only through this loop, so a disabled system freezes any rotation in
		// progress.
		foreach(KeyValuePair<PipeNode, ScriptRunner> pair in _scripts) {
			if(pair.Value.running) {
				pair.Value.Update(_manager.stepDeltaTime, pair.Key.gameObject);
			}
		}
	}

	protected void RotatePipe(PipeNode node){
		if (GameObject.Find ("StartupLogic")) {
			GameObject.Find ("StartupLogic").GetComponent<AdditiveLoadPipes> ().m_sfxRotate.Play ();
			GameObject.Find ("StartupLogic").GetComponent<AdditivePipeLogicLevelSystems> ().systems.Get<PipeVOControlSystem> ().ResetInactivityStep ();
		}

		// The state wraps around; for example, state 3 of 4 becomes 0.
		node.state._ = (node.state._ + 1) % node.states.Length;
		
		float from = node.transform.localRotation.eulerAngles.z;
		float to = node.states[node.state._];
		
		if(from != to){
			ScriptRunner scriptRunner = GetScriptFor(node);
			// A new rotation on the same node stops its unfinished tween before starting from the
			// current angle.
			scriptRunner.Stop();
			
			// The difference is wrapped into -180..180 so the tween takes the short way round. For
			// example, from 350 to 0 gives -350, which becomes 10, so the target is 360. From 10
			// to 270 gives 260, which becomes -100, so the target is -90.
			float diff = to - from;
			
			while(diff < -180) {
				diff += 360;
			}
			
			while(diff > 180) {
				diff -= 360;
			}
			
			scriptRunner.Run (new Sequence (
				new RotateTo (from + diff, 0.1F, Ease.QuadOut),
				new CallFunction(() => { _pipeLayout.GetClosestUnsolved();})
			));
		}
	}

	/// <summary>
	/// Creates each node's runner the first time it is needed and reuses it afterwards.
	/// </summary>
	protected ScriptRunner GetScriptFor(PipeNode node){
		if(_scripts.ContainsKey(node)){
			return _scripts[node];
		}
		
		ScriptRunner scriptRunner = new ScriptRunner ();
		_scripts.Add (node, scriptRunner);
		
		return scriptRunner;
	}

	public void Dispose(){
		foreach(KeyValuePair<PipeNode, ScriptRunner> pair in _scripts) {
			pair.Value.Dispose();
		}
		
		_scripts.Clear ();

		_tapSystem = null;
		_swipeSystem = null;
	}
}
