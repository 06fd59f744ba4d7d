/*
 * Powerup that requests speed 0 for 4 s and speed 0.5 for 15 s, spawns the SplinterPowerup prefab
 * with its Intro then looping Idle animation, and triples the score multiplier. Update plays Outro
 * once after 4 s, and at 15 s resets the multiplier and reports completion. Dispose removes the
 * slowdown and the prefab and resets the multiplier again.
 */
using UnityEngine;
using Spine;

public class SplinterPowerup : AbstractPowerup
{
	public override void Initialize ()
	{
		_adjuster = manager.Get<SpeedAdjustmentSystem>();
		_scoreSystem = manager.Get<ProcessScoreSystem>();
		
		// pause the level
		_adjuster.AdjustSpeed(0, 4.0f);
		
		// then slow it down
		_pauseKey = _adjuster.AdjustSpeed(0.5f, _powerupDuration);
		
		_prefab = CreatePrefab("SplinterPowerup");
		
		var anim = _prefab.GetComponent<Spine.Unity.SkeletonAnimation>();
		if (anim != null)
		{
			Debug.Log("Adding idle");
			anim.state.SetAnimation(0, "Intro", false);
			anim.state.AddAnimation(0, "Idle", true, 0);
		}
		
		_scoreSystem.multiplier = 3.0f;
	}
	
	public override bool Update (float dt)
	{
		base.Update (dt);
		
		_elapsed += dt;
		// _outroTriggered keeps Outro from being restarted on every frame after 4 s.
		if (_elapsed > 4 && !_outroTriggered)
		{
			_outroTriggered = true;
			
			var anim = _prefab.GetComponent<Spine.Unity.SkeletonAnimation>();
			if (anim != null)
			{
				anim.state.SetAnimation(0, "Outro", false);
			}
		}

		if (_elapsed >= _powerupDuration)
		{
			_scoreSystem.multiplier = 1.0f;
			return true;
		}
		
		return false;
	}
	
	public override void Dispose ()
	{
		base.Dispose();
		
		if (_pauseKey != null)
		{
			_adjuster.RemoveAdjustment(_pauseKey);
		}
		
		if (_prefab != null)
		{
			GameObject.Destroy(_prefab);
			_prefab = null;
		}
		
		// Resetting here as well puts the multiplier back to 1 even when the powerup is disposed
		// before its 15 s are up.
		_scoreSystem.multiplier = 1.0f;
		_scoreSystem = null;
		_adjuster = null;
	}
	
	protected string _pauseKey;
	protected SpeedAdjustmentSystem _adjuster;
	protected ProcessScoreSystem _scoreSystem;
	protected GameObject _prefab;
	protected float _elapsed;
	protected bool _outroTriggered;
	protected float _powerupDuration = 15;
}
