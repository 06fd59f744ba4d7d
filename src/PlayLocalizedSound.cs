/*
 * When the object starts, loads one localized clip into a sound manager under the key "<object
 * name>_sound". Play then plays that sound, and PlayLoaded plays any other loaded id, both at the
 * inspector volume.
 */
using UnityEngine;
using LANNEVAN.Localization;

public class PlayLocalizedSound : MonoBehaviour {

	public LANNEVAN.Sound.SndMan m_SoundManager;
	public string m_SoundFile;
	private string _SoundKey;

	[Range(0f, 1f)]
	public float m_Volume = 1f;

	void Start () {

		// create the key
		_SoundKey = gameObject.name + "_sound";

		// create sound manager
		if(m_SoundManager == null) {
			// Without an assigned manager, a new one is added to the main camera's game object.
			m_SoundManager = Camera.main.gameObject.AddComponent<LANNEVAN.Sound.SndMan>();
		}

		// LOAD THE SOUNDS
		if (m_SoundFile != null && m_SoundFile != string.Empty) {
			m_SoundManager.LoadLocalized(m_SoundFile, _SoundKey, null);
		}
	}
	
	public void Play () {
		m_SoundManager.Play(_SoundKey, m_Volume);	
	}

	public void PlayLoaded (string name) {
		m_SoundManager.Play (name, m_Volume);
	}
}
