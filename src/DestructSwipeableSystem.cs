/*
 * Destroys swipeables whose swipes have run out and replaces them with debris. Step scans
 * ProcessSwipesSystem's triggered list. DestructItem spawns the item's remains prefab and,
 * optionally, a fan of burstable items. It hooks the remains into the Spine, area-of-effect,
 * physics and cleanup systems, and sets each debris piece's spin and velocity from the item's
 * metadata and last hit. Finally it destroys the original. The cleanup, area-of-effect and Spine
 * systems are optional and are skipped when absent.
 */
using System;
using System.CodeDom.Compiler;
using Bombe;
using UnityEngine;
using UnityEngine.UI; 
using LANNEVAN.Util;



public class DestructSwipeableSystem : Disposable, IStepSystem, ISystem
{
	protected ProcessSwipesSystem 			_swipeSystem;
	protected SimulatePhysicsSystem 		_physics;
	protected System.Random					_rand;
	protected ProcessInputSystem			_input;
	protected CleanupDeadParticleSystem		_deadParticles;
	protected ProcessAOESystem				_aoeSystem;
	protected SystemManager					_manager;
	protected SpineUpdateSystem				_spineSystem;

	public void Initialize(SystemManager manager)
	{
		_swipeSystem = manager.Get<ProcessSwipesSystem>();
		_deadParticles = manager.Get<CleanupDeadParticleSystem>(false);
		_aoeSystem = manager.Get<ProcessAOESystem>(false);
		_physics = manager.Get<SimulatePhysicsSystem>();
		// A fixed seed makes burst counts, burst choices and debris spins repeat across runs.
		_rand =  new System.Random(651321651);
		_input = manager.Get<ProcessInputSystem>();
		_spineSystem = manager.Get<SpineUpdateSystem>(false);
		_manager = manager;
	}

	public void Step()
	{
		var triggered = _swipeSystem.swipesTriggered;

		int i = triggered.Count;
		while(i-- > 0) 
		{
			Swipeable swipe = triggered[i];
			if(swipe.numSwipes <= 0) 
			{
				DestructItem(swipe);
			}
		}


	}

	public void DestructItem(Swipeable item, bool spawnBurstables = true)
	{
		Transform iT   = item.GetComponent<Transform>();
		var 	  phys = item.GetComponent<SimPhysics>();

		// An item without SimPhysics counts as having zero velocity and a mass of 1.
		var vel = phys != null ? phys.velocity : Vector3.zero;
		float mass = phys != null ? phys.mass : 1;

		// An item with no metadata or no destruct resource is left untouched and is not destroyed.
		if(item.itemMeta != null && item.itemMeta.destructResource != null)
		{
			GameObject remains = null;

			// The variant picks from endVariants when its index is in range. Otherwise, or when
			// that entry is null, the remains fall back to destructResource.
			if(item.variant > -1 && item.itemMeta.endVariants.Length > item.variant) 
			{
				remains = GameObject.Instantiate(item.itemMeta.endVariants[item.variant], iT.position, iT.rotation);
			}

			if(remains == null) 
			{
				remains = GameObject.Instantiate(item.itemMeta.destructResource, iT.position, iT.rotation);
			}
			

			remains.transform.localScale = iT.localScale;

			if(item.itemMeta.burstables != null && item.itemMeta.burstables.Length > 0 && spawnBurstables == true) 
			{
				// The count runs from minBurstSpawn up to, but not including, maxBurstSpawn, since
				// System.Random excludes the upper bound. The fan spans 60 degrees centred on
				// straight up. For 3 items the increment is 30, giving angles of 60, 90 and 120.
				int numToSpawn = _rand.Next(item.itemMeta.minBurstSpawn, item.itemMeta.maxBurstSpawn);
				float spreadAngle = 60;
				float originAngle = 90 - spreadAngle * 0.5f;
				float angleIncrement = spreadAngle / (numToSpawn - 1);

				for(int i = 0; i < numToSpawn; i++) 
				{
					ItemRecord rec = item.itemMeta.burstables[_rand.Next(item.itemMeta.burstables.Length)];
					GameObject newObj = UnityEngine.Object.Instantiate(rec.startResource);

					Swipeable s = newObj.AddComponent<Swipeable>();
					SimPhysics p = newObj.AddComponent<SimPhysics>();
					p.SetPhysicsSystem(_physics);

					s.itemMeta = rec;
					s.swipeInside = true;
					s.SetSystem(_swipeSystem);
					p.mass = rec.massMultiplyer;

					
					// A single item flies straight up at speed 10 instead of using the fan.
					if(numToSpawn == 1) 
					{
						p.velocity = new Vector3(0, 10, 0);
					}
					else 
					{
						
						float speed = _rand.Next(6f, 10f);
						float inRadians = (originAngle + (angleIncrement * i)) * Mathf.PI / 180;
						p.velocity = new Vector3(speed * Mathf.Cos(inRadians),
												 speed * Mathf.Sin(inRadians),
												 0);
					}

					
					newObj.transform.position = item.transform.position;
				}
			}


			// Remains of Special items are not registered with the Spine system.
			if(_spineSystem != null && !item.type.Equals(SwipeType.Special)) 
			{
				SkeletonAnimation[] anims = remains.GetComponentsInChildren<SkeletonAnimation>();

				for(int i = 0; i < anims.Length; i++)
				{
					_spineSystem.AddAnimation(anims[i]);
				}
			}

			

			AreaOfEffect aoe = null;
			if(_aoeSystem != null) 
			{
				aoe = remains.GetComponent<AreaOfEffect>();
				if(aoe != null)
				{
					aoe.SetSystem(_aoeSystem);
				}
			}
			


			SimPhysics[] children = remains.GetComponentsInChildren<SimPhysics>();

			for(int i = 0; i < children.Length; i++)
			{
				SimPhysics child = children[i];

				

				if(item.itemMeta != null) 
				{
					if(item.itemMeta.spinOnDestruct) 
					{
						// Integer Range(-1, 1) returns -1 or 0, and Mathf.Sign(0) is 1. The spin
						// is therefore 6 to 8 about z, in either direction.
						float sign = Mathf.Sign(UnityEngine.Random.Range(-1, 1));

						child.angularVelocity = new Vector3(0,
															0,
															UnityEngine.Random.Range(6f, 8f) * sign);	
					}
					else
					{
						child.angularVelocity = _rand.NextVector3Range(item.itemMeta.angularVelocityMin, item.itemMeta.angularVelocityMax);
					}
				}
				else
				{
					child.angularVelocity = 
						new Vector3(
							UnityEngine.Random.Range(0, 2), 
							UnityEngine.Random.Range(0, 2), 
							UnityEngine.Random.Range(0, 6));
				}
				
				child.mass = mass * 1.5f;


				// Debris keeps 80% of the item's horizontal motion and falls with half its
				// vertical speed, plus a small random z drift.
				if(item.itemMeta != null && item.itemMeta.flyOffScreenOnDestruct == false)
				{
					child.velocity = new Vector3(vel.x * 0.8f, 
				                                    -Mathf.Abs(vel.y * 0.5f),
				                                    UnityEngine.Random.Range(-0.25f, 0.25f));


				}
				else 
				{
					
					if(item.type == SwipeType.KraangOrb)
					{
						child.mass = 1.5f;
						child.velocity = new Vector3(item.hit.Value.normal.x * 25,
						                             Mathf.Min(Mathf.Abs(item.hit.Value.normal.y) * 200, -5),
						                             0);
					}
					else 
					{
						// The piece is thrown along the swipe normal. Its upward speed is capped
						// at the speed needed to rise to y = 5 under the simulated gravity. With
						// no hit, it starts at rest.
						float velToRise = PhysicsHelper.CalculateVerticalVelocityForHeight( (5-child.transform.position.y), _physics.gravity, _manager.stepDeltaTime, child.mass);


						if(item.hit != null) 
						{
							child.velocity = new Vector3(item.hit.Value.normal.x * 15,
							                             Mathf.Min(Mathf.Abs(item.hit.Value.normal.y) * 16, velToRise),
							                             0);
						}
						else 
						{
							child.velocity = new Vector3(0, 0, 0);
						}
					}
					
				}
				
				// The first piece's horizontal velocity is mirrored so it separates from the
				// others.
				if(i == 0)
				{
					child.velocity.x = -child.velocity.x;
				}

				child.SetPhysicsSystem(_physics);
				
				
			}

			

			if(_deadParticles != null) 
			{
				_deadParticles.AddParticleSystem(remains.GetComponentsInChildren<ParticleSystem>());
				_deadParticles.AddGameObject(remains);
			}	

			// With several pieces, the children are detached so each moves on its own. The emptied
			// root is destroyed unless it carries an AreaOfEffect.
			if(children.Length > 1)
			{
				remains.transform.DetachChildren();
				if(aoe == null) 
				{
					GameObject.Destroy(remains);
				}
			}

			// The original is destroyed last, after its position, scale and velocity have been
			// read.
			UnityEngine.Object.Destroy(item.gameObject);

		}
	}


	public void Dispose()
	{
		_swipeSystem = null;
		_manager = null;
		_physics 	= null;
		_deadParticles = null;
		_input = null;
		_manager = null;
	}

}
