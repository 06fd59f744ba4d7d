using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using Bombe;
using UnityEngine;

/// <summary>
/// Removes physics objects more than 20 units from the camera in the XY plane.
/// </summary>
public class DestroyOutOfBoundsSystem : Disposable, IEndLoopSystem, ISystem
{
	public List<Swipeable> destroyedSwipeables = new List<Swipeable>();

	private SimulatePhysicsSystem _physicsSystem;

	public void Initialize(SystemManager manager)
	{
		_physicsSystem = manager.Get<SimulatePhysicsSystem>();
	}

	public void Step()
	{
		Vector2 cameraPos = new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.y);
		
		int i = _physicsSystem.items.Count;
		while(i-- > 0)
		{
			SimPhysics physics = _physicsSystem.items[i];
			Vector2 objPosition = new Vector2(physics.transform.position.x, physics.transform.position.y);

			if(Vector2.Distance(cameraPos, objPosition) > 20)
			{
				Swipeable swipe = physics.GetComponent<Swipeable>();


				if(swipe != null) 
				{
					if(swipe.type.Equals(SwipeType.PowerCell))
					{
						// Throws if no PortalObject with an Animator exists when a power cell
						// leaves.
						GameObject portal = GameObject.Find("PortalObject");
						Animator anim = portal.GetComponent<Animator>();
						anim.SetInteger("portalDirection", -1);
					}

					//Do this because the swipeable may actually not want to be destroyed yet, due to it containing
					//some scenario where it doesn't end up destroyed. So we batch it up to destroy it in OnEndOfLoop
					destroyedSwipeables.Add(swipe);
				}
				else
				{
					// Objects that are not swipeable are destroyed right away.
					GameObject.Destroy(physics.gameObject);
				}
			}
		}
	}

	public void Dispose()
	{
		_physicsSystem = null;
	}

	public void OnEndOfLoop()
	{
		for(int i = 0; i < destroyedSwipeables.Count; i++)
		{
			GameObject.Destroy(destroyedSwipeables[i].gameObject);
		}
		
		destroyedSwipeables.Clear();
	}
}
