/*
 * Keeps the board symbol tapped this loop in buttonsPressed for other systems, until OnEndOfLoop
 * clears it. Each time a new board appears, the previous tap connection is disposed and a fresh
 * one made to the view's buttonTapped signal.
 */
using UnityEngine;
using System.Collections.Generic;
using Bombe;

public class ProcessBoardTapSystem : Disposable, IEndLoopSystem, ISystem
{
	public List<HackingLogic.Symbol> buttonsPressed { get; private set; }
	
	protected BoardGeneratorSystem _gameBoard;
	protected Disposable _buttonListener;
		
	public ProcessBoardTapSystem()
	{
		buttonsPressed = new List<HackingLogic.Symbol>();
	}
	
	public void Initialize(SystemManager manager)
	{
		_gameBoard = manager.Get<BoardGeneratorSystem>();
	}
	
	public void Step()
	{
		if (_gameBoard.newBoard)
		{
			if (_buttonListener != null) _buttonListener.Dispose();
		
			_buttonListener = _gameBoard.view.buttonTapped.Connect(OnButtonTapped);
		}
	}
	
	public void OnButtonTapped(HackingLogic.Symbol symbol)
	{
		if (_gameBoard.currentBoard != null && !_gameBoard.currentBoard.solved)
		{
			// Clearing first keeps at most one symbol: with two taps in one loop only the later
			// remains, and taps on a solved board are ignored.
			buttonsPressed.Clear();
			buttonsPressed.Add(symbol);
		}
	}
	
	public void Dispose()
	{
		_gameBoard = null;
		if (_buttonListener != null) _buttonListener.Dispose();
	}
	
	public void OnEndOfLoop()
	{
		buttonsPressed.Clear();
	}
}
