/*
 * Each frame, in the editor too, snaps this object to the target's x and y, with z set to 0.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LockToPosition : MonoBehaviour
{
	public Transform m_lockedPosition;

	void Start()
	{
	}

	void Update()
	{
		if (m_lockedPosition != null) {
			transform.position = new Vector3(m_lockedPosition.position.x, m_lockedPosition.position.y, 0);
		}
	}
}
