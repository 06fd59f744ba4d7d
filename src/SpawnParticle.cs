/*
 * Spawns the particle prefab once at this object's x and y and the set z. It draws the prefab on
 * the "ParticlesFront" layer, parents it here, then removes this component.
 */
using UnityEngine;

public class SpawnParticle : MonoBehaviour
{
	public GameObject m_particlePrefab;
	public float zPosition;

	private void Awake ()
	{
		var go = Instantiate (m_particlePrefab, new Vector3 (transform.position.x, transform.position.y, zPosition), Quaternion.identity) as GameObject;
		foreach (var renderer in go.GetComponentsInChildren<ParticleSystemRenderer> ())
			renderer.sortingLayerName = "ParticlesFront";
		
		go.transform.SetParent (transform);
		Destroy (this);
	}
}
