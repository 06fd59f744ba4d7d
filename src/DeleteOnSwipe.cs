/*
 * Destroys its game object on the first swipe that ProcessSwipesSystem triggers, whichever
 * swipeable was swiped. It disconnects the handler before destroying, so the handler runs only
 * once.
 */
using UnityEngine;
using Bombe;

public class DeleteOnSwipe : MonoBehaviour {
	private ProcessSwipesSystem _swipeSystem;
	private SignalConnection _swipeConnection;

	public DeleteOnSwipe() {
	}

	private void Start () {
		GeneratedPrefabItem item = GetComponent<GeneratedPrefabItem>();
		_swipeSystem = item.manager.Get<ProcessSwipesSystem>();
		_swipeConnection = _swipeSystem.triggeredSwipe.Connect (DeleteGameObject);
	}

	private void DeleteGameObject (Swipeable swipable) {
		_swipeSystem.triggeredSwipe.Disconnect (_swipeConnection as SignalConnectionBase<Swipeable>);
		Destroy (gameObject);
	}

}
