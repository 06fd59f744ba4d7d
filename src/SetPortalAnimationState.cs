/*
 * Handles the portal animator entering its states. It clears resetPortal at Portal_100. At
 * Portal_40 it plays end_approaching when the main camera's LevelSystems is enabled and
 * portalDirection is positive. At Portal_20 it signals that the portal is complete.
 */
using UnityEngine;
using Bombe;

public class SetPortalAnimationState : StateMachineBehaviour {


    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.IsName("Portal_100"))
        {
            animator.SetBool("resetPortal", false);
        }
        if (stateInfo.IsName("Portal_80") && Camera.main.GetComponent<LevelSystems>().enabled && animator.GetInteger("portalDirection") > 0)
        {
        }
        if (stateInfo.IsName("Portal_60") && Camera.main.GetComponent<LevelSystems>().enabled && animator.GetInteger("portalDirection") > 0)
        {
        }
        if (stateInfo.IsName("Portal_40") && Camera.main.GetComponent<LevelSystems>().enabled 
			&& animator.GetInteger("portalDirection") > 0)
        {
			//play approach audio

			Script audioScript = GameObject.Find("PortalObject").AddComponent<Script>().UseFixedUpdate(true).DestroyOnComplete(true);
			// The Script is set to be destroyed once its sequence completes, so each qualifying
			// entry adds a fresh component.
			audioScript.Run(
				new Sequence(
					new PlaySndMan(Camera.main.GetComponent<LANNEVAN.Sound.SndMan>().GetSound("end_approaching"), volume: 1)
				)
			);
        }
        if (stateInfo.IsName("Portal_20"))
        {
            GameObject.Find("PortalObject").GetComponent<PortalObject>().signalPortalComplete.Emit();
        }

		// Reset on every state entry, so a positive direction only affects the next state entered.
		animator.SetInteger ("portalDirection", 0);
    }
}
