/*
 * Sets the Proceed bool on this object's own Animator.
 */
using UnityEngine;

public class ResultsController : MonoBehaviour {
	private Animator animator;

	public void SetProceed(){
        animator = GetComponent<Animator>();
		animator.SetBool("Proceed", true);
	}
}
