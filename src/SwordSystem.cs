/*
 * Draws the swipe trail. The first enabled Step creates a DrawSword object, and after that each
 * input change adds the pointer position while the button is down. A new press clears the old
 * trail.
 */
using System;
using UnityEngine;
using Bombe;

public class SwordSystem : Disposable, IStepSystem, ISystem
{
	private DrawSword _sword;
	private ProcessInputSystem _input;
	protected int _lastState;
	protected Color _swordStartColor = Color.red;
	protected Color _swordEndColor = Color.black;
	protected bool enabled = true;
	

	public SwordSystem() {
	}

	public void Initialize (SystemManager manager) {
		_input = manager.Get<ProcessInputSystem>();
		// Starting from the current button state keeps a press already held at start from counting
		// as a new one.
		_lastState = _input.current.state;
	}

	public SwordSystem SetSwordColor(Color start, Color end){
		_swordStartColor = start;
		_swordEndColor = end;
		return this;
	}
	
	public void Step () {
		if (!enabled) {
			return;
		}
		if( _sword == null){
			GameObject go = new GameObject();
			go.name = "SwipeSword";
			_sword = go.AddComponent<DrawSword>();
			_sword.color = _swordStartColor;
			_sword.colorEnd = _swordEndColor;
			_sword.maxPoints = 80;
			_sword.lineWidth = .7f;
			_sword.maxTime = .5f;
			_sword.linearDodge = true;
		}
		
		if( _input.changed ){
			// A fresh press clears the old trail; while the button is held, trail points last 0.6,
			// and releasing shortens that to 0.3 so the trail fades sooner.
			if( _input.current.state == MouseButtonState.Down && _lastState == MouseButtonState.Up){
				_sword.Clear();
			}
			if(_input.current.state == MouseButtonState.Down){
				_sword.maxTime = .6f;
				_sword.AddPosition(_input.current.x, _input.current.y);
			}else{
				_sword.maxTime = .3f;
			}
			_lastState = _input.current.state;
		}
	}

	public void Disable(){
		Debug.Log("DISABLING SWORD");
		// Needs Step to have run once, so that the sword exists.
		_sword.Clear();
		enabled = false;
	}

	public void Dispose ()
	{
		if (_sword != null && _sword.gameObject != null) {
			UnityEngine.Object.Destroy (_sword.gameObject);
		}
		_sword = null;
		_input = null;
	}
}
