/*
 * Drives registered Spine skeleton animations by hand. Adding an animation turns off its own
 * update, and Step advances each one by the game clock's dt, or by the manager's step time when
 * there is no clock, so animations follow game-time scaling. The time source is fixed in
 * Initialize.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Bombe;

public class SpineUpdateSystem : Disposable, IStepSystem, ISystem
{
	
	protected GameClockSystem _clock;
	protected SystemManager _manager;
	protected List<SkeletonAnimation> _animations = new List<SkeletonAnimation>();

	protected Func<float> _Dt;
	
	public SpineUpdateSystem() {

	}

	public void Initialize (SystemManager manager) {
		_manager = manager;
		_clock = manager.Get<GameClockSystem>(false);
		if (_clock != null) {
			_Dt = () => {return _clock.dt;};
		} else {
			_Dt = () => {return _manager.stepDeltaTime;};
		}
	}

	public void AddAnimation(SkeletonAnimation animation){
		if (!_animations.Contains(animation)) {
			animation.autoUpdate = false;
			_animations.Add(animation);
		}
	}

	public void AddAnimation(SkeletonAnimation[] animations){
		for (int i = 0; i < animations.Length; i++) {
			if (animations[i] != null) {
				AddAnimation (animations [i]);
			}
		}
	}
	
	public void Step () {
		int i = _animations.Count;
		float dTime = _Dt();
		while(i-->0){
			SkeletonAnimation anim = _animations[i];
			// Destroyed animations compare equal to null and are dropped; the backward loop keeps
			// RemoveAt from skipping entries.
			if (anim == null) {
				_animations.RemoveAt (i);
				continue;
			}
			anim.Update(dTime);
		}
	}

	public void Dispose () {
		_clock = null;
		_manager = null;
		_animations.Clear ();
	}
}
