/*
 * Value pair holding a hit's surface normal and its position.
 */
using UnityEngine;

public struct SwipeHit
{
	public Vector3 normal;
	public Vector3 position;

	public SwipeHit(Vector3 normal, Vector3 position)
	{
		this.normal = normal;
		this.position = position;
	}
}
