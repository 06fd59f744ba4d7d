/*
 * Starts its ParticleSystem on Start and destroys the GameObject on the first frame it is missing,
 * not playing or stopped.
 */
using UnityEngine;

public class PlayParticleThenDestroy : MonoBehaviour
{
	private ParticleSystem _particle;

	private void Start()
	{
		_particle = transform.GetComponent<ParticleSystem>();
		_particle.Play();
	}
	
	private void Update()
	{
		if (_particle == null || !_particle.isPlaying || _particle.isStopped)
		{
			Destroy(this.gameObject);
		}
	}
}
