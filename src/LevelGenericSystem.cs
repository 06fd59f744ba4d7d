/*
 * Plays two one-time voice lines during a timed round, one past half the round and one past about
 * three quarters, reading elapsed time and roundTime from the manager's systems on each Step.
 */
using Bombe;
using UnityEngine;
using LANNEVAN.Sound;

public class LevelGenericSystem : Disposable, IStepSystem, ISystem {

	private SystemManager _manager;
	public SndMan sounds;
	private bool _playedHumorous;
	private bool _endApproaching;
	
	/// <summary>
	/// Must run before Step, which reads _manager.
	/// </summary>
	public void Initialize(SystemManager manager){
		this._manager = manager;
		sounds = Camera.main.GetComponent<SndMan>();
	}
	
	public void Step (){
		if(!_playedHumorous && _manager.Get<GameClockSystem>().elapsedSeconds > _manager.Get<EndTimedGameSystem>().roundTime/2){
			_playedHumorous =true;
			sounds.Play ("gameplay_humorous");
		}
		if(!_endApproaching && _manager.Get<GameClockSystem>().elapsedSeconds > _manager.Get<EndTimedGameSystem>().roundTime/1.333f){
			_endApproaching =true;
			sounds.Play ("end_approaching");
		}
	}

	public void Dispose(){
	}
	
}
