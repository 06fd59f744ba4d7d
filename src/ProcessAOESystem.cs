/*
 * Tests short-lived area-of-effect items against swipeables and registers a swipe on each one they
 * touch. Step first looks for the last-listed item whose trigger name contains "Powerup" and
 * copies that name onto every item, then checks each item not yet flagged for destruction against
 * each enabled, not-yet-registered swipeable that is not a Powerup, Special or SmokeBomb type. A
 * hit stores a SwipeHit, lowers or zeroes numSwipes, marks the swipeable registered and queues it
 * in the swipe system's swipesTriggered list. OnEndOfLoop then destroys and removes flagged items.
 */
using System.Collections.Generic;
using Bombe;
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class ProcessAOESystem : Disposable, IEndLoopSystem, ISystem {

	protected ProcessSwipesSystem _swipeSystem;

	public ProcessAOESystem(){
		this.items = new List<AreaOfEffect>();
	}

	public List<AreaOfEffect> items { get; protected set; }

	public void Initialize(SystemManager manager) {
		_swipeSystem = manager.Get<ProcessSwipesSystem>(true);
	}

	public void AddItem(AreaOfEffect item) {
		items.Add(item);
	}
	
	public void RemoveItem(AreaOfEffect item) {
		if (item != null) {
			items.Remove(item);
		}
	}
	
	public void Step() {
		string triggerName = null;
		int i = items.Count;
		// Walks from the end, so the match taken is the highest-index item.
		while(i-- > 0) {
		    AreaOfEffect item = items[i];
		    if(item != null && item.triggerName.Contains("Powerup")) {
				triggerName = item.triggerName;
				break;
		    }
		}
		i = items.Count;
		// Walks backwards so RemoveAt does not shift entries not yet visited.
		while(i-- > 0) {
		    AreaOfEffect item = items[i];

			if(item == null) {
				items.RemoveAt(i);
				continue;
			}
			
		    if(triggerName != null) {
		        item.triggerName = triggerName;
		    }

		    bool hit = false;
		
		    if(!item.destroyFlag)
		    {
		        for (int j = 0; j < _swipeSystem.swipeables.Count; j++)
		        {
		            Swipeable swipeable = _swipeSystem.swipeables[j];
		            if(swipeable.type.MatchesAny(SwipeType.Powerup, SwipeType.Special, SwipeType.SmokeBomb)) {
						continue;
					}
					
		            // Because swipeRegistered is set on a hit, a second item cannot hit the same
		            // swipeable again within this step.
		            if(!swipeable.swipeRegistered && swipeable.enabled)
		            {
		                RaycastHit hitTest;
		                if (TestHitSwipeable(item, swipeable, out hitTest))
		                {
		                    swipeable.hit = new SwipeHit(hitTest.normal, item.transform.position);

		                    hit = true;
		                    if(item.setNumSwipesToZero) {
		                        swipeable.numSwipes = 0;
		                    }
		                    else {
		                        swipeable.numSwipes--;
		                    }
		                    swipeable.swipeRegistered = true;

		                    if(!String.IsNullOrEmpty(item.triggerName)) {
		                        swipeable.triggeredBy = item.triggerName;
		                    }

		                    _swipeSystem.swipesTriggered.Add(swipeable);
		                }
		            }
		        }
		        item.aliveFrames--;
		        // Only items with destroyAfterCollision are ever flagged; such an item with
		        // aliveFrames 1 drops to 0 and is flagged even without a hit.
		        item.destroyFlag = item.destroyAfterCollision && (hit || !(item.aliveFrames > 0));
		    }
		}
	}

	public bool TestHitSwipeable(AreaOfEffect item, Swipeable swipeable, out RaycastHit hit)
	{
		// Uses the swipeable's z so the distance is measured in the item's x-y plane; with radius
		// 1, a closest bounds point 0.8 away counts as a hit.
		Vector3 itemPosition = new Vector3(item.transform.position.x, item.transform.position.y, swipeable.transform.position.z);
		Vector3 point = swipeable.collider.ClosestPointOnBounds(itemPosition);
		
		float distance = Vector3.Distance(point, itemPosition);
		bool hitIt = distance <= item.radius;
		
		if(hitIt) {
			hit = new RaycastHit();
			// The normal is the closest point in the swipeable's local space, normalized, so it
			// points from the swipeable's origin toward the contact.
			hit.normal = swipeable.transform.InverseTransformPoint(point).normalized;
		}
		else {
			hit = new RaycastHit();
		}
		
		return hitIt;
	}
	
	public bool TestHitSwipeable(AreaOfEffect item, Swipeable swipeable)
	{
		RaycastHit hit;
		return TestHitSwipeable(item, swipeable, out hit);
	}
	
	public void OnEndOfLoop() {
	    int i = items.Count;
	    while(i-- > 0) {
	        AreaOfEffect item = items[i];
	        if(item == null || item.destroyFlag) {
				if(item != null) {
					// Destroys the item's object while removing it from the list in the same pass.
					Object.Destroy(item);
				}
	            items.RemoveAt(i);
	        }
	    }
	}

	public void Dispose()
	{
		_swipeSystem = null;
		// Clears the list without destroying the items it held.
		items.Clear();
	}
}
