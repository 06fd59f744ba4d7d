using UnityEngine;
using System.Collections;

public class LevelLoadButton : MonoBehaviour {
	public string m_Level;
	public AudioSource m_playButtonAudioSource;

	public void OnClick()
	{
		StartCoroutine(LoadNextSceneCoroutine(m_playButtonAudioSource));
	}

	/// <summary>
	/// Waits for the click sound to finish before starting the transition.
	/// </summary>
	private IEnumerator LoadNextSceneCoroutine(AudioSource audioSource)
	{
		//if a clip is specified & the button hasn't been pressed already, play it on mouse click
		if(audioSource != null && !audioSource.isPlaying) 
		{
			audioSource.Play();
		}
		//wait one frame
		yield return null;
		//while the sound is still playing, do nothing
		while(audioSource != null && audioSource.isPlaying)
		{
			yield return null;
		}
		//once the sound is done playing, load the new scene
		Preloader.Goto(m_Level);
	}
}
