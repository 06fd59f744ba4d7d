/*
 * On state entry, emits the state's name through the ProfileSelectNameButton's stateChanged signal
 * when it is one of four names. Other states, and animators without that component, emit nothing.
 */
using UnityEngine;

public class EmitAnimationStateChange : StateMachineBehaviour {
   override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
      ProfileSelectNameButton psnb = animator.GetComponent<ProfileSelectNameButton>();
      if(psnb != null) {
         string[] stateNames = { "Normal", "Highlighted", "Pressed", "Disabled" };
         foreach(string name in stateNames) {
            if(stateInfo.IsName(name)) {
               psnb.stateChanged.Emit(psnb, name);
               break;
            }
         }
      }
   }
}
