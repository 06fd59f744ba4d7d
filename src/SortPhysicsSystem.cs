/*
 * Spreads physics items out in depth so their renderers don't overlap along z. Whenever the
 * physics system reports a change, it stacks the items in list order along z starting from 0.5. It
 * leaves a 0.1 gap between renderer bounds and skips incoming hazards.
 */
using Bombe;
using System;
using UnityEngine;

public class SortPhysicsSystem : Disposable, IStepSystem, ISystem
{
	
	protected SimulatePhysicsSystem _physics;
	
	public void Initialize (SystemManager manager)
	{
		_physics = manager.Get<SimulatePhysicsSystem>(true);
	}

	public void Step ()
	{
		if (_physics.changed)
		{
			float zpos = 0.5f;
			float nextzpos = zpos;
			for (int i=0;i<_physics.items.Count;i++)
			{
				SimPhysics p = _physics.items[i];
				Swipeable s = p.GetComponent<Swipeable>();
				if (s != null && s.type.Equals(SwipeType.IncomingHazard)) {
					continue;
				}
				Renderer r = p.GetComponentInChildren<Renderer>();
				Bounds b = r.bounds;
				Transform t = p.transform;

				// With extents.z 0.2 then 0.3: the first item sits at 0.7 with the next start at
				// 1.0, and the second sits at 1.3.
				zpos = nextzpos + b.extents.z;
				nextzpos = zpos + b.extents.z + 0.1f;
				t.position = new Vector3(t.position.x, t.position.y, zpos);
			}
		}
	}
	
	public void Dispose ()
	{
		_physics = null;
	}
}
