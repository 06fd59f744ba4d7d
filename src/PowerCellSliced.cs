using UnityEngine;

public class PowerCellSliced : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Needs an object named "PortalObject" with an Animator, or this throws.
        GameObject.Find("PortalObject").GetComponent<Animator>().SetInteger("portalDirection", 1);
        Debug.Log("sliced");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
