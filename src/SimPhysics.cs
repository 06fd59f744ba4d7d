/*
 * Lets an object take part in a simulated physics system. Start registers it with a
 * SimulatePhysicsSystem, either injected through SetPhysicsSystem or looked up from engine, and
 * OnDestroy removes it. ApplyForce folds a force into acceleration through PhysicsHelper, using
 * mass.
 */
using UnityEngine;

public class SimPhysics : MonoBehaviour
{	
	public Vector3 velocity = Vector3.zero;

	[HideInInspector]
	public Vector3 acceleration = Vector3.zero;
	
	public float mass = 1f;
	public Vector3 angularVelocity = Vector3.zero;

	public LevelSystems engine;
	private SimulatePhysicsSystem _physicsSystem;
	
	void Start()
	{
		if(_physicsSystem == null && engine != null)
		{
			_physicsSystem = engine.systems.Get<SimulatePhysicsSystem>(false);
		}

		if(_physicsSystem != null)
		{
			_physicsSystem.AddItem(this);
		}

        // An existing Rigidbody is left untouched; a missing one is added as kinematic and without
        // gravity, so Unity's own physics never moves the object.
        Rigidbody rb = GetComponent<Rigidbody> ();

        if (rb == null)
        {
            rb = gameObject.AddComponent<Rigidbody> ();
            rb.isKinematic = true;
            rb.useGravity = false;
            rb.solverIterationCount = 0;
        }
	}

	public void SetPhysicsSystem(SimulatePhysicsSystem physics)
	{
		_physicsSystem = physics;
	}
	
	public void ApplyForce(Vector3 force)
	{
		acceleration = PhysicsHelper.ApplyForceWithMass(acceleration, force, mass);
	}
	
	void OnDestroy()
	{
		if(_physicsSystem != null)
		{
			_physicsSystem.RemoveItem(this);

			_physicsSystem = null;
		}
	}
}
