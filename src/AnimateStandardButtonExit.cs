/*
 * Each frame of an animator state, moves a button's "Inner" child to a position read from four
 * animator floats, so the animation curves drive the exit.
 */
using UnityEngine;

public class AnimateStandardButtonExit : StateMachineBehaviour {
	protected RectTransform _buttonTransform = null;
	
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// find the button transform object
		if (_buttonTransform == null) {
			_buttonTransform = animator.transform.FindChild("Inner") as RectTransform;
		}
	}
	
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
      if (_buttonTransform != null) {
         float exitXAmount = animator.GetFloat("exitX");
         float exitYAmount = animator.GetFloat("exitY");
         float exitXTarget = animator.GetFloat("exitXTarget");
         float exitYTarget = animator.GetFloat("exitYTarget");

         // Each axis is target times amount: exitXTarget 500 with exitX 0.5 puts Inner at x 250.
         _buttonTransform.anchoredPosition = new Vector2(exitXTarget * exitXAmount, exitYTarget * exitYAmount);   
      } else {
         Debug.Log("Missing transform!");
      }
   }
}
