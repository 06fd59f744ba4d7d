/*
 * Step system that plays gameplay_humorous once, the first step the game clock passes half of
 * EndTimedGameSystem's round time; both systems must be registered.
 */
using LANNEVAN.Sound;
using UnityEngine;

public class Level34System : Bombe.Disposable, IStepSystem, ISystem {
	private SystemManager _manager;
	public SndMan sounds;
	private bool _playedHumorous;

	public void Initialize(SystemManager manager){
		_manager = manager;
		sounds = Camera.main.GetComponent<SndMan>();
	}

	public void Step(){
		if (!_playedHumorous && _manager.Get<GameClockSystem>(true).elapsedSeconds > _manager.Get<EndTimedGameSystem>(true).roundTime / 2f){
			_playedHumorous = true;
			sounds.Play("gameplay_humorous", 1f);
		}
	}

	public void Dispose(){
	}
}
