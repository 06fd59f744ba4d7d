using UnityEngine;
using Bombe;

public class PortalObject : MonoBehaviour {

    /// <summary>
    /// Raised when the portal finishes.
    /// </summary>
    public Signal signalPortalComplete = new Signal();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
