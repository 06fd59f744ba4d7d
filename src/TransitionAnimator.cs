/*
 * Shows one of three overlays, Success, Fail or Spinner, under the scene object "Transition". It
 * fades them with the Animator's FadeInTrigger and FadeOutTrigger.
 */
using UnityEngine;

public class TransitionAnimator : MonoBehaviour {
	private Animator animator;
	GameObject myObject, trans;

	void Start(){
		HideAll ();
	}

	/// <summary>
	/// Disabling all three first means each show call leaves only its own overlay active.
	/// </summary>
	void HideAll(){
		// The lookup runs on every call, and GameObject.Find skips inactive objects, so
		// "Transition" must stay active.
		trans = GameObject.Find ("Transition");
		myObject = trans.transform.Find ("Success").gameObject;
		myObject.SetActive (false);
		myObject = trans.transform.Find ("Fail").gameObject;
		myObject.SetActive (false);
		myObject = trans.transform.Find ("Spinner").gameObject;
		myObject.SetActive (false);
	}

	public void Success(){
		HideAll ();
		trans = GameObject.Find ("Transition");
		myObject = trans.transform.Find("Success").gameObject;
		myObject.SetActive (true);
	}

	public void Fail(){
		HideAll ();
		trans = GameObject.Find ("Transition");
		myObject = trans.transform.Find("Fail").gameObject;
		myObject.SetActive (true);
	}

	public void Spinner(){
		HideAll ();
		trans = GameObject.Find ("Transition");
		myObject = trans.transform.Find("Spinner").gameObject;
		myObject.SetActive (true);
	}

	public void SetFadeIn() {
        animator = GetComponent<Animator>();
        animator.SetTrigger("FadeInTrigger");
    }

    public void SetFadeOut() {
        animator = GetComponent<Animator>();
        animator.SetTrigger("FadeOutTrigger");
    }
}
