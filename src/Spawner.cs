/*
 * Holds the records this spawner can produce and its launch force range. In the editor it draws a
 * red marker, plus white and black rays for the minimum and maximum launch force.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
	public ItemRecord[] spawnables;
	public Vector3 minLaunchForce = Vector3.zero;
	public Vector3 maxLaunchForce = Vector3.zero;
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.position, 0.2f);
   	 	Gizmos.color = Color.white;  

		Gizmos.DrawRay(transform.position, minLaunchForce);
		
		Gizmos.color = Color.black;
		Gizmos.DrawRay(transform.position, maxLaunchForce);
	}
}
