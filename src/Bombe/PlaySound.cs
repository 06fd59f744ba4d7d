using UnityEngine;

namespace Bombe
{
	/// <summary>
	/// Starts a clip on an AudioSource of its own on the actor and completes at once, without
	/// waiting for the clip to end.
	/// </summary>
	public class PlaySound : IAction
	{
		private AudioClip _clip;
		private AudioSource _source;

		public PlaySound(AudioClip clip)
		{
			_clip = clip;
		}

		public float Update(float dt, GameObject actor)
		{
			if (_source == null)
			{
				_source = actor.AddComponent<AudioSource>();
			}
			_source.clip = _clip;
			_source.Play();
			return dt;
		}
	}
}
