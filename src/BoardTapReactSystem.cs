/*
 * Checks the first pressed button each step against the board's current symbol. A correct press
 * advances the board and resets the miss count. Misses escalate from a voice line, to a pattern
 * replay, to a scripted hint that highlights the right button. The miss count is reset on every
 * new board.
 */
using System;
using UnityEngine;
using Bombe;

public class BoardTapReactSystem : Disposable, IStepSystem, ISystem
{
	protected SoundSystem						_sound;
	protected ProcessBoardTapSystem				_boardInput; 
	protected BoardGeneratorSystem				_gameBoard;
	protected HighlightBoardPatternSystem		_patternPlayback;
	protected SessionTrackingSystem				_tracker;
	protected SystemManager						_manager;

	protected int								_incorrectGuesses;
	protected ScriptRunner						_script = new ScriptRunner();

	public void Initialize(SystemManager manager)
	{
		_sound				= manager.Get<SoundSystem>(false);
		_boardInput			= manager.Get<ProcessBoardTapSystem>();
		_gameBoard			= manager.Get<BoardGeneratorSystem>();
		_patternPlayback	= manager.Get<HighlightBoardPatternSystem>();
		_tracker			= manager.Get<SessionTrackingSystem>(false);
		_manager			= manager;
	}

	public void Step()
	{
		if(_gameBoard.newBoard)
		{
			_incorrectGuesses = 0;
		}

		if (_boardInput.buttonsPressed.Count > 0)
		{
			// Only the first entry is examined, so any further presses in the same step get no
			// reaction.
			bool isCorrect = _gameBoard.currentBoard.currentSymbol.Equals(_boardInput.buttonsPressed[0]);

			if(isCorrect)
			{
				_script.Stop();

				_incorrectGuesses = 0;
				_sound.manager.Play("positive",0.5f);

				_gameBoard.view.PlayUICorrect(_boardInput.buttonsPressed[0]);

				_gameBoard.view.ClearHighlights();
				_gameBoard.view.SetSelection(_gameBoard.currentBoard.currentIndex, _gameBoard.currentBoard.currentSymbol);
				_gameBoard.currentBoard.NextPiece();

				_patternPlayback.StopPlayback();

				if (!_gameBoard.currentBoard.solved)
				{
					_sound.manager.PlayRandom("correctShape");
				}
			}
			else
			{
				_incorrectGuesses++;
				_sound.manager.Play("negative", 0.5f);

				_gameBoard.view.PlayUIIncorrect(_boardInput.buttonsPressed[0]);
				
				_patternPlayback.StopPlayback();

				// Example: three wrong taps in a row give a wrongShape line, then a replay with
				// playOops, then the hint script. The session counter rises only once per streak,
				// since it is reached only when the count is 1.
				if(_incorrectGuesses == 1)
				{
					if (_incorrectGuesses > 0 && _tracker != null && _tracker.session != null)
					{
						_tracker.session.incorrectGuesses++;
					}

					_sound.manager.PlayRandom("wrongShape");

				}
				else if(_incorrectGuesses == 2)
				{
					_patternPlayback.sholdStartPlay = true;
					_patternPlayback.playOops = true;
				}
				else if(!_patternPlayback.isRunning)
				{
					_gameBoard.view.ClearHighlights();
					_script.Run(new Sequence(
						new PlaySndMan(_sound.manager.GetSound("oops")),
						new CallFunction(() => {_gameBoard.view.HighlightUIButton(_gameBoard.currentBoard.currentSymbol, true); }),
						new PlaySndMan(_sound.manager.GetSound("showCorrectShapeShape"))));
				}				
			}
		}

		if (_script.running)
		{
			_script.Update(_manager.stepDeltaTime);
		}
	}

	public void Dispose()
	{
		if (_script.running)
		{
			_script.Stop();
		}

		_script = null;
		_sound = null;
		_boardInput = null;
		_gameBoard = null;
		_patternPlayback = null;
		_tracker = null;
		_manager = null;
	}
}
