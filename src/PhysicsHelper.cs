using UnityEngine;

public class PhysicsHelper
{
	// Based on equations
	// v^2 = u^2 + 2as [the kinematic equation : relating u, v, a and s]
	// f = ma [Force = mass*acceleration]
	public static float CalculateVerticalVelocityForHeight(float desiredHeight, Vector3 gravity, float timeStep, float mass)
	{
		if (desiredHeight <= 0) return 0f;

		float gravityY = gravity.y;
		float timeSquared = timeStep * timeStep;
		
		float gravityWithMassTimesTimeSquared = timeSquared * gravityY * mass;
		// Solves a*v^2 + b*v + c = 0 for per-step displacement v; gravity.y is expected negative,
		// so a is negative and the root taken is the non-negative one.
		float a = 0.5f / gravityWithMassTimesTimeSquared;
		float b = 0.5f;
		float c = desiredHeight;
		
		float negativeResult = (-b - Mathf.Sqrt(b*b - 4*a*c))/(2*a);
		float positiveResult = (-b + Mathf.Sqrt(b*b - 4*a*c))/(2*a);
		float result = negativeResult;
		
		if (result < 0)
		{
			result = positiveResult;
		}

		// Converts per-step displacement to velocity, so timeStep must be non-zero.
		return result * (1/timeStep);
	}
	
	// based on f = ma [Force = mass*acceleration]
	public static Vector3 ApplyForceWithMass(Vector3 acceleration, Vector3 force, float mass)
	{
		return new Vector3(acceleration.x + force.x*mass, acceleration.y + force.y*mass, acceleration.z + force.z*mass);
	}
}
