/*
 * Combines temporary speed changes. Each Step multiplies the time scales of all live adjustments
 * and counts their durations down by the step time. When the product differs from the last one, it
 * eases the physics time scale to it over 0.2 and the game clock over 0.3. For example,
 * adjustments of 0.5 and 0.4 give 0.2, and with none left the speed returns to 1.
 */
using System;
using Bombe;
using System.Collections.Generic;
using UnityEngine;

public class SpeedAdjustmentSystem : Disposable, IStepSystem, ISystem
{
	protected SimulatePhysicsSystem _physics;
	protected SystemManager _manager;
	public float newSpeed{get; protected set;}
	public List<string> expiredAdjustments{get; protected set;}
	protected List<SpeedAdjustment> _adjustments;
	protected float _previousScale;

	public SpeedAdjustmentSystem() {
		expiredAdjustments = new List<string>();
		_adjustments = new List<SpeedAdjustment>();
	}

	public void Initialize (SystemManager manager) {
		_physics = manager.Get<SimulatePhysicsSystem>();
		_manager = manager;
		_previousScale = 1.0f;
	}
	
	public void Step () {
		// Holds only the adjustments that expired on this step.
		expiredAdjustments.Clear();
		newSpeed = 1;
		if(_adjustments.Count > 0){
			int i = _adjustments.Count;
			while(i-->0){
				SpeedAdjustment adjust = _adjustments[i];
				// Expiry is checked before the countdown, so an adjustment still applies on the
				// step its time runs out and is dropped on the next; one of duration 1 with a 0.5
				// step applies twice.
				if(adjust.duration <= 0){
					_adjustments.RemoveAt(i);
					expiredAdjustments.Add(adjust.id);
				}else{
					newSpeed *= adjust.timeScale;
				}
			}
			i = _adjustments.Count;
			while(i-->0){
				SpeedAdjustment adjust = _adjustments[i];
				// While the product is zero the game is frozen and the timers of non-zero
				// adjustments hold; a zero-scale adjustment keeps counting down so the freeze can end.
				adjust.duration = newSpeed == 0 && adjust.timeScale != 0? adjust.duration : adjust.duration - _manager.stepDeltaTime;
			}
		}
		if(newSpeed != _previousScale){
			_physics.timeScale.AnimateTo(newSpeed, 0.2f);
			GameClockSystem gameTime = _manager.Get<GameClockSystem>();
			if (gameTime != null) {
				gameTime.timeScale.AnimateTo(newSpeed, 0.3f);
			}
			_previousScale = newSpeed;
		}
	}
	
	public string AdjustSpeed(float targetTimeScale, float duration){
		// The list size tells apart adjustments added in the same frame.
		string id = Time.unscaledTime.ToString()+_adjustments.Count;
		_adjustments.Add(new SpeedAdjustment(id, targetTimeScale, duration));
		return id;
	}

	public void RemoveAdjustment(string id){
		int i = _adjustments.Count;
		while(i-->0){
			// Removes every adjustment with this id; the speed changes on the next Step.
			if(_adjustments[i].id.Equals(id)){
				_adjustments.RemoveAt(i);
			}
		}
	}

	public void Dispose () {
		_physics = null;
	}
	
	protected class SpeedAdjustment {
		public string id;
		public float timeScale;
		public float duration;

		public SpeedAdjustment(string id, float timeScale, float duration) {
			this.id = id;
			this.timeScale = timeScale;
			this.duration = duration;
		}
	}
	
}
