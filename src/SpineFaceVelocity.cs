/*
 * Flips the Spine skeleton horizontally to face the physics body's x velocity. _flipped caches the
 * facing, so the skeleton is written only when the facing changes. A zero x velocity keeps the
 * current facing.
 */
using UnityEngine;

public class SpineFaceVelocity : MonoBehaviour
{
	protected SkeletonAnimation _spine;
	protected SimPhysics	    _physics;

	protected bool				_flipped;

	void Start()
	{
		_spine = GetComponent<SkeletonAnimation>();
		_physics = GetComponent<SimPhysics>();
	}

	void Update()
	{
		if(_physics.velocity.x > 0 && _flipped)
		{
			_flipped = false;
			_spine.skeleton.FlipX = false;
		}
		else if(_physics.velocity.x < 0 && _flipped == false)
		{
			_flipped = true;
			_spine.skeleton.FlipX = true;
		}
	}

	void OnDestroy()
	{
		_spine = null;
		_physics = null;
	}
}
