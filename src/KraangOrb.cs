/*
 * Hands an orb to DestroyOutOfBoundsSystem, once only, when it rises past the top of the camera
 * view.
 */
using UnityEngine;

public class KraangOrb : MonoBehaviour {

    bool _setToDestroy = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (!_setToDestroy)
        {
            // Viewport y above 1.1 means the orb is 10% of the screen height past the top edge.
            if (Camera.main.WorldToViewportPoint(transform.position).y > 1.1f)
            {
                _setToDestroy = true;
                Camera.main.GetComponent<LevelSystems>().systems.Get<DestroyOutOfBoundsSystem>().destroyedSwipeables.Add(transform.GetComponent<Swipeable>());
            }
        }
    }
}
