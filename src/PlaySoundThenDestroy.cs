/*
 * Adds an AudioSource in Awake and plays clip at volume; once playback ends it destroys that
 * AudioSource and this component, leaving the GameObject in place.
 */
using UnityEngine;

public class PlaySoundThenDestroy : MonoBehaviour
{
	protected AudioSource _source;
	
	public AudioClip clip;
	public float volume = 1.0f;

	private void Awake()
	{
		_source = gameObject.AddComponent<AudioSource>();
		_source.clip = clip;
		_source.volume = volume;
		_source.playOnAwake = true;
		_source.Play();
	}
	
	private void Update()
	{
		if (_source != null && !_source.isPlaying)
		{
			Destroy (_source);
			clip = null;
			_source = null;
			Destroy (this);
		}
	}
}
