/*
 * Moves registered SimPhysics items with simple integration on each step. For each item it applies
 * drag and gravity through ApplyForce, turns the gathered acceleration into a velocity change, and
 * moves and spins the transform. Step time is multiplied by the animated timeScale, and
 * Pause/Resume stop or restart the whole update. changed is raised by AddItem and RemoveItem and
 * lowered at end of loop; SortPhysicsSystem reads it.
 */
using Bombe;
using System.Collections.Generic;
using System;
using UnityEngine;

public class SimulatePhysicsSystem : Disposable, IEndLoopSystem, IStepSystem, ISystem
{

	public List<SimPhysics> items { get; private set; }
	
	public AnimatedFloat timeScale { get; private set; }
	public Vector3 gravity = new Vector3 (0f,-9.81f,0.0f);

	/// <summary>
	/// Starts true so that the first loop sorts the items.
	/// </summary>
	public bool changed = true;

	private bool _isRunning = true;
	private SystemManager _manager;

	public SimulatePhysicsSystem ()
	{
		timeScale = new AnimatedFloat(1.0f);
	}
	
	public void Initialize (SystemManager manager)
	{
		_manager = manager;
		items = new List<SimPhysics>();
	}

	public void Step ()
	{
		// While paused, the timeScale animation is frozen as well.
		if (!_isRunning)
			return;

		timeScale.Update(_manager.stepDeltaTime);

		float deltaTimeWithScale = _manager.stepDeltaTime * timeScale._;
		
		Vector3 deltaScale = new Vector3 (deltaTimeWithScale,deltaTimeWithScale,deltaTimeWithScale);
		Vector3 airResistance = new Vector3 (0.01f,0.01f,0.01f);
		
		for (int i=0; i< items.Count;i++) {
			
			SimPhysics item = items[i];

			// Drag points against the velocity with a fixed size of 0.01 per axis of the unit
			// direction, whatever the speed. Zero velocity normalizes to zero, so it gives no
			// drag.
			Vector3 drag = new Vector3 (item.velocity.x * -1, item.velocity.y * -1, item.velocity.z * -1);
			drag.Normalize();

			drag.Scale(airResistance);
			

			item.ApplyForce(drag);
			item.ApplyForce(gravity);

	

			Vector3 accel = item.acceleration + new Vector3(0,0,0);
			accel.Scale(deltaScale);

			// Displacement is v·dt plus half of a·dt·dt, since accel already holds a·dt; with dt
			// 0.02 and a -9.81, that is about -0.098 added to v before scaling.
			Vector3 vel = item.velocity + new Vector3 (accel.x / 2.0f, accel.y / 2.0f, accel.z / 2.0f);
			vel.Scale(deltaScale);




			// Rotation uses dt × 100: an angularVelocity of 5 with scaled dt 0.02 turns 10
			// degrees.
			float durationMultiplier = deltaTimeWithScale * 100.0f;

			Vector3 currentAngles = item.transform.localEulerAngles;
			Vector3 angles = new Vector3(currentAngles.x + item.angularVelocity.x * durationMultiplier, 
			                             currentAngles.y + item.angularVelocity.y * durationMultiplier ,
				                         currentAngles.z + item.angularVelocity.z * durationMultiplier );
			item.transform.localRotation = Quaternion.Euler(angles);
			
			// The movement is applied in the parent's space; a null parent makes Translate use
			// world space.
			item.transform.Translate(vel, item.transform.parent);
			
			
			// Position was moved using the old velocity, and only now does velocity take on this
			// step's change.
			item.velocity = item.velocity + accel;
			
			item.acceleration.Set(0, 0, 0);
		}
	}
	
	public void OnEndOfLoop ()
	{
		changed = false;
	}
	
	public void Pause()
	{
		_isRunning = false;
	}
	
	public void Resume()
	{
		_isRunning = true;
	}
	
	public void AddItem (SimPhysics item)
	{
		items.Add(item);
		changed = true;
	}
	
	public void RemoveItem (SimPhysics item)
	{

		items.Remove(item);
		changed = true;
	}
	
	public void Dispose ()
	{
		_manager = null;
	}
}
