/*
 * Powerup that requests speed 0 for 5 s and speed 0.5 for 15 s, then shows the AprilPowerup
 * prefab. It finishes once the speed system lists the slowdown key among its expired adjustments.
 */
using UnityEngine;

public class AprilPowerup : AbstractPowerup
{
	public override void Initialize ()
	{
		_adjuster = manager.Get<SpeedAdjustmentSystem>();
		
		// pause the level
		_adjuster.AdjustSpeed(0, 5.0f);
		
		// then slow it down
		_slowdownKey = _adjuster.AdjustSpeed(0.5f, 15.0f);
		
		_prefab = CreatePrefab("AprilPowerup");
	}
	
	public override bool Update (float dt)
	{
		base.Update (dt);
		
		if (_adjuster.expiredAdjustments.Count > 0 && _adjuster.expiredAdjustments.IndexOf(_slowdownKey) > -1)
		{
			// Clearing the key stops Dispose from removing an adjustment that has already expired.
			_slowdownKey = null;
			return true;
		}
		
		return false;
	}
	
	public override void Dispose ()
	{
		base.Dispose();
		
		if (_slowdownKey != null)
		{
			_adjuster.RemoveAdjustment(_slowdownKey);
		}
		
		if (_prefab != null)
		{
			GameObject.Destroy(_prefab);
			_prefab = null;
		}
		_adjuster = null;
	}
	
	protected string _slowdownKey;
	protected SpeedAdjustmentSystem _adjuster;
	protected GameObject _prefab;
}
