/*
 * Slides a name button's "Button" child sideways while an animator state plays. Even-indexed
 * buttons leave toward negative x and odd ones toward positive x, scaled by the eased HidePercent
 * float.
 */
using UnityEngine;

public class AnimateNameButtonDisabled : StateMachineBehaviour {
	protected RectTransform _buttonTransform = null;
	protected int index;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if (_buttonTransform == null) {
			_buttonTransform = animator.transform.FindChild("Button") as RectTransform;
		}

		ProfileSelectNameButton psnb = animator.GetComponent<ProfileSelectNameButton>();
		this.index = psnb.index;
	}

	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if (_buttonTransform != null) {
			float hidePercent = Bombe.Ease.BackIn(animator.GetFloat("HidePercent"));
			// Index 3 is odd, so the button moves toward +2000 units times the eased HidePercent.
			float slideDir = (index % 2 == 0) ? -2000f : 2000f;
			_buttonTransform.anchoredPosition = new Vector2(slideDir * hidePercent, 0);
		}
	}
}
