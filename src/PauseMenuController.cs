/*
 * Menu handlers for pausing, resuming and quitting through the global pause system. QuitLevel
 * resumes at once, then waits a frame and until the play-button sound ends before going to the
 * dojo or level select scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseMenuController : MonoBehaviour
{
	public PauseSystem m_pauseSystem;
	public AudioSource m_playButtonAudioSource;

	// Use this for initialization
	void Start()
	{
		m_pauseSystem = GlobalSystems.Get<PauseSystem>(true);
	}

	public void Pause()
	{
		// Falls back to the global lookup when a button calls this before Start has filled the
		// field.
		m_pauseSystem = m_pauseSystem ?? GlobalSystems.Get<PauseSystem>(true);
		m_pauseSystem.isPaused._ = true;
	}

	public void Resume()
	{
		m_pauseSystem = m_pauseSystem ?? GlobalSystems.Get<PauseSystem>(true);
		m_pauseSystem.isPaused._ = false;
	}

	public void QuitLevel()
	{
		StartCoroutine(LoadNextSceneCoroutine(m_playButtonAudioSource));
		Resume();

	}

	private IEnumerator LoadNextSceneCoroutine(AudioSource audioSource)
	{
		yield return null;

		while (audioSource != null && audioSource.isPlaying)
		{
			yield return null;
		}

		if (GlobalSystems.Get<DojoSystem>(true).isDojo._)
		{
			Preloader.Goto("DojoSelectScene");
		}
		else
		{
			Preloader.Goto("LevelSelectScene");
		}
	}
}
