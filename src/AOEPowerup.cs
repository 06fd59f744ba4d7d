/*
 * Runs a powerup that spawns a prefab, asks SpeedAdjustmentSystem for a slowdown to 0.1 speed, and
 * reports itself finished once the prefab's first Spine animation has had time to play out.
 * Initialize must run before Update, and Dispose removes both the prefab and the slowdown.
 */
using UnityEngine;
using Spine.Unity;

public class AOEPowerup : AbstractPowerup
{
	public AOEPowerup(string prefabPath, float duration = -1)
	{
		_resourcePath = prefabPath;
		_duration = duration;
	}
	
	public override void Initialize ()
	{
		_prefab = CreatePrefab(_resourcePath);
		
		var anim = _prefab.GetComponentInChildren<SkeletonAnimation>();
		anim.Update(0);
		var totalAnimationLength = anim.state.GetCurrent(0).EndTime;
		
		_adjuster = manager.Get<SpeedAdjustmentSystem>();
		
		// Example: with no duration passed and a 2.5 s animation, the slowdown lasts 1.5 s and the
		// powerup finishes after 2.5 s of dt.
		if (_duration < 0)
		{
			// Default to 60% of total animation length
			_slowdownKey = _adjuster.AdjustSpeed(0.1f, totalAnimationLength*0.6f);
		}
		else
		{
			// An explicit duration only sets how long the slowdown lasts; the powerup's own
			// lifetime is still set to the animation length below.
			_slowdownKey = _adjuster.AdjustSpeed(0.1f, _duration);
		}

		// Set ourselves to match the animation length
		_duration = totalAnimationLength;
	}
	
	public override bool Update (float dt)
	{
		base.Update (dt);
		
		_duration -= dt;
		if (_duration <= 0)
		{
			return true;
		}
		
		return false;
	}
	
	public override void Dispose ()
	{
		base.Dispose ();
		
		if (_prefab != null)
		{
			GameObject.Destroy(_prefab);
			_prefab = null;
		}
		
		if (_adjuster != null && _slowdownKey != null)
		{
			_adjuster.RemoveAdjustment(_slowdownKey);
			_adjuster = null;
		}
	}

	protected GameObject _prefab;
	protected string _resourcePath;
	protected float _duration;
	protected SpeedAdjustmentSystem _adjuster;
	protected string _slowdownKey;
}
