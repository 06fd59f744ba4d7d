/*
 * Counts frame time and, once timeToDisplay is reached, optionally resumes tutorial playback,
 * unregisters the object's GeneratedPrefabItem from GeneratedPrefabSystem and destroys the object,
 * using systems found through that item's manager.
 */
using UnityEngine;

public class AutoCloseGeneratedPrefab : MonoBehaviour
{
	public float timeToDisplay = 10f;
	public bool resumeTimelineWhenDone = true;
	
	private float _elapsed;

	public AutoCloseGeneratedPrefab() {
	}

	private void Update () {
		_elapsed += Time.deltaTime;
		if(_elapsed >= timeToDisplay){
			_elapsed = 0;
			SystemManager manager = GetComponent<GeneratedPrefabItem>().manager;
			if(resumeTimelineWhenDone){
				manager.Get<TutorialPlaybackSystem>().Resume();
			}
			manager.Get<GeneratedPrefabSystem>().RemoveItem(GetComponent<GeneratedPrefabItem>());
			Destroy (gameObject);
		}
	}
}
