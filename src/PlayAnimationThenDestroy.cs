/*
 * Plays the named Animator state on Start and destroys the GameObject once elapsed time passes the
 * current layer-0 state's length plus m_delay; a 1.2 s clip with 0.3 s delay goes after just over
 * 1.5 s.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class PlayAnimationThenDestroy : MonoBehaviour
{
	public string _animName = string.Empty;
	
	private Animator _anim;
	private float _time;
	
	public float m_delay;

	private void Start()
	{
		_anim = GetComponent<Animator>();
		_anim.Play(_animName);
	}
	
	private void Update()
	{
		_time += Time.deltaTime;
		
		AnimatorStateInfo info = _anim.GetCurrentAnimatorStateInfo(0);
		
		if (_time > info.length + m_delay)
		{
			Destroy(this.gameObject);
		}
	}
}
