/*
 * Start fetches the global sound system and passes it this component's clip and volume as the
 * background music.
 */
using UnityEngine;

public class BackgroundMusic : MonoBehaviour {

	public AudioClip music;
	public float volume = 1f;
	
	void Start () {
		GlobalSoundSystem globalSoundSystem = GlobalSystems.Get<GlobalSoundSystem>(true);
		globalSoundSystem.SetBackgroundMusic(music, volume);
	}
}
