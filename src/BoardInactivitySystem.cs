/*
 * Plays an inactivity voice prompt when the player leaves a live board untouched; the timer arms
 * when a new board appears and stops once the board is solved.
 */
using Bombe;
using UnityEngine;

public class BoardInactivitySystem : Disposable, IStepSystem, ISystem
{
	protected ProcessBoardTapSystem	_tapSystem;
	protected BoardGeneratorSystem	_gameBoard;
	protected SoundSystem			_soundSystem;
	protected SystemManager			_manager;
	protected float					_elapsed;
	protected bool					_enabled;
	protected float					_timeoutTime = 7.0f;

	public void Initialize(SystemManager manager)
	{
		_manager = manager;
		_tapSystem = manager.Get<ProcessBoardTapSystem>();
		_gameBoard = manager.Get<BoardGeneratorSystem>();
		_soundSystem = manager.Get<SoundSystem>();
	}

	public void Step()
	{
		if(!_enabled && _gameBoard.newBoard)
		{
			_enabled = true;
			_elapsed = 0;
		}

		if (_enabled && _gameBoard.currentBoard.solved)
		{
			_enabled = false;
			_elapsed = 0;
		}
		
		if(!_enabled)
		{
			return;
		}

		if(_tapSystem.buttonsPressed.Count > 0)
		{
			//reset!
			_elapsed = 0;
		}
		else if(_soundSystem.manager.GetChannel("vo").numActivePlaybacks == 0)
		{
			// Time builds up only while no button is pressed and the "vo" channel is silent. At a
			// 0.5 s step, 14 idle steps reach the 7 s timeout, which plays a prompt and restarts
			// the count.
			_elapsed += _manager.stepDeltaTime;
		}

		if (_elapsed >= _timeoutTime)
		{
			_soundSystem.manager.PlayRandom("inactivityHack");
			_elapsed = 0;
		}
	}

	public void Dispose()
	{
		_manager = null;
		_soundSystem = null;
		_tapSystem = null;
	}
}
