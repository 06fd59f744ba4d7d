/*
 * Replays one Animator state in a loop, freezing the animator for a fixed pause between plays.
 */
using UnityEngine;

public class LoopDelay : MonoBehaviour
{

	public string m_animation = string.Empty;
	public float m_delayBetweenPlays;
	private float _time;
	private Animator _anim;

	void Start()
	{


		_anim = GetComponent<Animator>();
		_anim.Play(m_animation);
	}

	void Update()
	{


		if (_time > _anim.GetCurrentAnimatorStateInfo(0).length)
		{

			_anim.enabled = false;
		}

		// Example: a 2 s clip with a 1 s delay freezes at 2 s and restarts from frame zero at 3 s.
		if (_time > _anim.GetCurrentAnimatorStateInfo(0).length + m_delayBetweenPlays)
		{

			_anim.enabled = true;
			_anim.Play(m_animation, 0, 0f);
			_time = 0f;
		}

		_time += Time.deltaTime;
	}

}
