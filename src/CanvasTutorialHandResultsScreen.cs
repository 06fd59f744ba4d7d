/*
 * Flashes a tutorial hand over the results screen as a press animation. Start looks up two
 * children, "TutorialHand" and "TutorialHandPress", and hides both. Press then runs the animation,
 * which swaps between the two objects to fake a tap. Press relies on Start having already filled
 * both fields.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CanvasTutorialHandResultsScreen : MonoBehaviour {
    protected GameObject tutHand;
    protected GameObject tutPressed;
	
	private void Start () {
        tutHand = transform.FindChild("TutorialHand").gameObject;
        tutPressed = transform.FindChild("TutorialHandPress").gameObject;
        tutHand.SetActive(false);
        tutPressed.SetActive(false);
	}
	
    /// <summary>
    /// Skipped while the object is inactive in the hierarchy, since Unity cannot start a coroutine
    /// there.
    /// </summary>
    public void Press(float delay) {
        if(gameObject.activeInHierarchy) {
        StartCoroutine(PressHand(delay));
        }
    }

    /// <summary>
    /// After the delay the frames run hand, pressed, hand, pressed, hand. The first four last 0.25
    /// s each and the last 0.5 s, so two taps take 1.5 s in total and both objects end hidden.
    /// </summary>
    protected IEnumerator PressHand(float delay = 0) {
        yield return new WaitForSeconds(delay);
        tutPressed.SetActive(false);
        tutHand.SetActive(true);
        yield return new WaitForSeconds(0.25f);
        tutHand.SetActive(false);
        tutPressed.SetActive(true);
        yield return new WaitForSeconds(0.25f);
        tutPressed.SetActive(false);
        tutHand.SetActive(true);
        yield return new WaitForSeconds(0.25f);
        tutHand.SetActive(false);
        tutPressed.SetActive(true);
        yield return new WaitForSeconds(0.25f);
        tutPressed.SetActive(false);
        tutHand.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        tutHand.SetActive(false);
    }

    void Update () {
	
	}
}
