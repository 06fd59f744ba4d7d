/*
 * Cycles a transition overlay for testing. Odd Toggle calls show the next overlay kind and fade
 * in, and even calls fade out. The kind advances from spinner to failure to success, then repeats.
 */
using UnityEngine;

public class TransTestController : MonoBehaviour
{
    public GameObject transitionOverlay;
	private int step = 1;
	private int transitionType = 1; // 1 = spinner, 2 = failure, 3 = success

    public void Start(){
		print ("-- TOGGLE MANAGER IS FOR TESTING ONLY");
	}

	public void Toggle(){
		// From the start, calls run spinner in, out, fail in, out, success in, out, then spinner
		// again.
		switch (step) {
			case 1:
				switch (transitionType) {
					case 1:
                        transitionOverlay.GetComponent<TransitionAnimator>().Spinner();
                        transitionOverlay.GetComponent<TransitionAnimator>().SetFadeIn();
						transitionType = 2;
						break;
					case 2:
                        transitionOverlay.GetComponent<TransitionAnimator>().Fail();
                        transitionOverlay.GetComponent<TransitionAnimator>().SetFadeIn();
						transitionType = 3;
						break;
					case 3:
                        transitionOverlay.GetComponent<TransitionAnimator>().Success();
                        transitionOverlay.GetComponent<TransitionAnimator>().SetFadeIn();
						transitionType = 1;
						break;
				}
				step ++;
				break;
			case 2:
                transitionOverlay.GetComponent<TransitionAnimator>().SetFadeOut();
				step = 1;
				break;
		}
	}
}
