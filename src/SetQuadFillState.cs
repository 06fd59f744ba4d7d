/*
 * Each frame of an animator state, feeds the animator's QuadCutoff float into the _Cutoff property
 * of the FillImage child's RawImage material, so animation curves drive the fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetQuadFillState : StateMachineBehaviour {
    protected RawImage _img = null;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (_img == null) {
            // The image is looked up once and reused on later entries into the state.
            _img = animator.transform.Find("FillImage").GetComponent<RawImage>();
        }
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (_img != null) {
            float cutoff = animator.GetFloat("QuadCutoff");
            _img.material.SetFloat("_Cutoff", cutoff);
        } else {
            Debug.Log("Missing quad image!");
        }
    }
}
