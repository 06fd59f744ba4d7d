using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the assigned source once, m_delay seconds after Start.
/// </summary>
public class PlayAudioSourceAfterDelay : MonoBehaviour {

    public AudioSource m_audioSource;
    public float m_delay;

	// Use this for initialization
	void Start () 
    {
        StartCoroutine(PlaySound());
	}

    private IEnumerator PlaySound()
    {
        yield return new WaitForSeconds(m_delay);
        m_audioSource.Play();
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
