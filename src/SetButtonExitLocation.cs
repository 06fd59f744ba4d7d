/*
 * Copies moveXBy and moveYBy into the Animator floats exitXTarget and exitYTarget on enable and
 * every frame, so changes take effect while running.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class SetButtonExitLocation : MonoBehaviour {

	public float moveXBy;
	public float moveYBy;

	void Update ()
	{
		SetAnimatorValues();
	}

	void OnEnable() {
		SetAnimatorValues();
	}

	void SetAnimatorValues() {
		Animator animator = GetComponent<Animator>();
		if(animator != null) {
			animator.SetFloat("exitXTarget", moveXBy);
			animator.SetFloat("exitYTarget", moveYBy);
		} else {
			Debug.LogWarning("ANIMATOR NULL");
		}
	}
}
