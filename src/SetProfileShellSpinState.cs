/*
 * While an animator state plays, spins the "Shell" under the "Button" child at 100 degrees per
 * second of unscaled time, so it keeps turning whatever the time scale is.
 */
using UnityEngine;

public class SetProfileShellSpinState : StateMachineBehaviour {
   protected RectTransform _shell = null;

   override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
      if(_shell == null) {
         var rt = animator.GetComponent<RectTransform>();
         var button = rt.FindChild("Button");
         _shell = button.FindChild("Shell") as RectTransform;
      }
   }

   override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
      if(_shell != null) {
         _shell.Rotate(0, 0, 100 * Time.unscaledDeltaTime);
      }
   }
}
