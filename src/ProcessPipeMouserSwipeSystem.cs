using UnityEngine;
using Bombe;
/**
 * Forward triggered swipes to the scene communicator.
 */
public class ProcessPipeMouserSwipeSystem: Disposable, IStepSystem, ISystem {
	public bool enabled = true;
	protected ProcessSwipesSystem _swipeSystem;
	protected SceneCommunicator _sceneMessenger;

	public void Initialize(SystemManager manager){
		_swipeSystem = manager.Get<ProcessSwipesSystem>();
		_manager = manager;

		if (GameObject.Find ("Communicator")) {
			_communicator = GameObject.Find("Communicator").GetComponent<SceneCommunicator>();
		}
	}
	
	public void Step () {
		if(enabled == false) {
			return;
		}
	
		// Each triggered swipe on a mouser is forwarded with a count of 1; swipes on pipes and the
		// valve are not, so turning pipes does not count as mouser kills.
		if(_swipeSystem.swipesTriggered.Count > 0) {
			int i = _swipeSystem.swipesTriggered.Count;
			while(i-- > 0) {
				if(_communicator != null && _swipeSystem.swipesTriggered[i].name == "PipeMOUSER") { 
					_communicator.mouserSwiped.Emit(_swipeSystem.swipesTriggered[i].triggeredBy, 1);
				}
			}
		}
	}

	private SceneCommunicator _communicator;
	protected SystemManager _manager;

	public void Dispose(){
		_swipeSystem = null;
	}
}
