/*
 * Plays back the current board's pattern as a script of highlight calls and voice clips. A
 * playback starts when the board reports a new board while no script runs and the system is
 * enabled, or when sholdStartPlay is set from outside; playOops adds an "oops" clip before the
 * callout and is cleared on a new board. Each symbol gets a highlight call followed by its color
 * and shape clips, or a fixed delay when sound is off. StopPlayback halts the script and clears
 * highlights, and isRunning reports whether playback is active.
 */
using UnityEngine;
using System;
using Bombe;

public class HighlightBoardPatternSystem : Disposable, IStepSystem, ISystem
{
	public bool sholdStartPlay = false;
	public float delayBetweenHighlights = 0.5f;
	
	protected ScriptRunner _script = new ScriptRunner();
	protected SoundSystem _sound;
	protected BoardGeneratorSystem _gameBoard;
	protected SystemManager _manager;
	
	public bool useSound = true;
	public bool enabled = true;
	public bool playOops = false;
	
	protected bool _firstPlay = true;
	
	public HighlightBoardPatternSystem()
	{
	}
	
	public void Initialize(SystemManager manager)
	{
		_sound = manager.Get<SoundSystem>();
		_gameBoard = manager.Get<BoardGeneratorSystem>();
		_manager = manager;
	}
	
	public void Step()
	{
		if (_gameBoard.newBoard && !_script.running && enabled)
		{
			sholdStartPlay = true;
			playOops = false;
		}
		
		if (sholdStartPlay)
		{
			sholdStartPlay = false;
			
			Sequence highlightPattern = new Sequence();
			
			// The "callOutPattern" intro is added only to the first playback in this system's
			// lifetime.
			if (_firstPlay)
			{
				_firstPlay = false;
				if (useSound && _sound.manager.HasSound("callOutPattern"))
				{
					highlightPattern.Add(new PlaySndMan(_sound.manager.GetSound("callOutPattern")));
				}
			}
			if (useSound && _sound.manager.HasSound("thePatternIs"))
			{
				if (playOops)
				{
					playOops = false;
					highlightPattern.Add(new PlaySndMan(_sound.manager.GetSound("oops")));
				}
				highlightPattern.Add(new PlaySndMan(_sound.manager.GetSound("thePatternIs")));
			}
			int index = 0;
			// The sequence is walked three times with one running highlight index; on the third
			// pass an unsolved board stops at currentIndex. Example: sequence of 4, currentIndex
			// 2, unsolved, gives indices 0-3, 4-7 and 8-9, ten highlights.
			for (int j = 0; j < 3; ++j)
			{
				int end = (j == 2 && !(_gameBoard.currentBoard.solved)) 
					? _gameBoard.currentBoard.currentIndex
					: _gameBoard.currentBoard.sequence.Count;

				for (int i = 0; i < end; ++i)
				{
					// Copied into a local so each closure keeps its own value; capturing index
					// directly would make every call see its final count.
					int highlightIndex = index;
					highlightPattern.Add(new CallFunction(() => {_gameBoard.view.HighlightSequence(highlightIndex); }));
					HackingLogic.Symbol symbol = _gameBoard.currentBoard.sequence[i];
					AddSymbolSound(highlightPattern, symbol);
					
					index++;
				}
			}
			
			if (useSound && _sound.manager.HasSound("whatNext"))
			{
				highlightPattern.Add(new PlaySndMan(_sound.manager.GetSound("whatNext")));
			}
			
			_script.Run(highlightPattern);
			// The delay is read while the sequence is built, so a value set from outside affects
			// only the next playback before this reset.
			delayBetweenHighlights = 0.5f;
		}
		
		if (_script.running)
		{
			_script.Update(_manager.stepDeltaTime);
		}
	}
	
	public void StopPlayback()
	{
		if (_script.running)
		{
			_script.Stop();
			_gameBoard.view.ClearSequenceHighlights();
		}
	}
	
	protected void AddSymbolSound(Sequence pattern, HackingLogic.Symbol symbol)
	{
		// The color clip is added only when the board uses more than one color; clip names are the
		// lower-cased enum names.
		if (_gameBoard.currentBoard.numColors > 1 && useSound)
		{
			pattern.Add(new PlaySndMan(_sound.manager.GetSound(symbol.color.ToString().ToLower())));
		}
		
		if (useSound)
		{
			pattern.Add(new PlaySndMan(_sound.manager.GetSound(symbol.shape.ToString().ToLower())));
		}
		else
		{
			pattern.Add(new Delay(delayBetweenHighlights));
		}
	}
	
	#region IDisposable implementation
	public void Dispose ()
	{
		_manager = null;
		_gameBoard = null;
		_sound = null;
	}
	#endregion
	
	public bool isRunning
	{
		get { return _script.running; }
	}
}
