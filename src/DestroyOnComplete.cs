/*
 * Destroys its GameObject on the first frame its ParticleSystem is not alive, stopped or not
 * playing; without a ParticleSystem it does nothing.
 */
using UnityEngine;

public class DestroyOnComplete : MonoBehaviour {
	private ParticleSystem m_ParticleSystem;
	
	// Use this for initialization
	public void Start () {
		m_ParticleSystem = GetComponent<ParticleSystem>();	
	}
	
	public void Update () {
		if (m_ParticleSystem) {
			if (!m_ParticleSystem.IsAlive() || m_ParticleSystem.isStopped || !m_ParticleSystem.isPlaying) {
				Destroy(gameObject);
			}
		}
	}
}
