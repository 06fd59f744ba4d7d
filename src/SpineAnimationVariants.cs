/*
 * On Start, plays a randomly picked one-shot animation on track 0 and queues a randomly picked
 * looping animation after it. With no starting states, the loop plays at once. Uses the object's
 * own SkeletonAnimation when none is assigned.
 */
using System;
using System.CodeDom.Compiler;
using UnityEngine;
using UnityEngine.UI; 

public class SpineAnimationVariants : MonoBehaviour
{
	public string[] startingStates;
	public string[] loopingStates;

	public SkeletonAnimation spine;

	// Use this for initialization
	void Start ()
	{
		if(spine == null) 
		{
			spine = GetComponent<SkeletonAnimation>();
		}

		if(startingStates != null && startingStates.Length > 0) 
		{
			int i = UnityEngine.Random.Range(0, startingStates.Length);
			spine.state.SetAnimation(0, startingStates[i], false);
		}

		
		if(loopingStates != null && loopingStates.Length > 0) 
		{
			int i = UnityEngine.Random.Range(0, loopingStates.Length);
			if(startingStates == null || startingStates.Length == 0) 
			{
				spine.state.SetAnimation(0, loopingStates[i], true);
			}
			else
			{
				spine.state.AddAnimation(0, loopingStates[i], true, 0);
			}
			
		}

	}
}
