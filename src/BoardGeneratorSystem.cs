/*
 * Builds and replaces the on-screen hacking board for each round. GenerateNext only flags a
 * request and turns off saucer swiping. The next Step then advances or wraps the round counter and
 * calls Generate. Generate rolls a new puzzle, swaps in a board prefab chosen by sequence length
 * and option count, pre-fills the given pieces and raises newBoard until OnEndOfLoop clears it.
 */
using Bombe;
using System;
using UnityEngine;

public class BoardGeneratorSystem : Disposable, IEndLoopSystem, IStepSystem, ISystem
{
	protected BoardRoundManifest	_progression;
	protected GameObject[,]			_boards;
	public 	int						currentRound;
	public 	int						seed = -1;
	public 	int						maxRounds = int.MaxValue;
	public int						loopArounds;
	public	bool					loopAround;
	protected bool					_firstGeneration = true;
	protected float 				_roundAdjustment;
	protected bool					_generateNext;
	private SystemManager			_manager;

	public BoardGeneratorSystem(BoardRoundManifest progression, GameObject[] fourButton, GameObject[] sixButton, GameObject[] eightButton)
	{
		_progression = progression;
		maxRounds = progression.numRounds;

		Debug.Log("Number of rounds: " + maxRounds);

		//preload the boards!
		_boards = new GameObject[4, 8];
		for(int i = 0; i < fourButton.Length; i++)
		{
			_boards[(i + 1), 3] = fourButton[i];
		}

		for(int i = 0; i < sixButton.Length; i++)
		{
			_boards[(i + 1), 5] = sixButton[i];
		}

		for (int i = 0; i < eightButton.Length; i++)
		{
			_boards[(i + 1), 7] = eightButton[i];
		}
	}

	public HackingLogic currentBoard { get; protected set; }

	public HackingBoardView view { get; protected set; }

	public bool newBoard { get; protected set; }

	public void Initialize(SystemManager manager)
	{
		currentBoard = new HackingLogic(_progression, seed > -1 ? new System.Random(seed) : new System.Random());

		_manager = manager;
	}

	protected void Generate() 
	{
		currentBoard.GenerateGame(currentRound);


		if(view != null)
		{
			UnityEngine.Object.Destroy(view.gameObject);
		}

		// For example, a 3-symbol sequence with 6 options reads _boards[2, 5], which is
		// sixButton[1]; so a puzzle's option count must be 4, 6 or 8.
		GameObject prefab	= _boards[currentBoard.sequence.Count - 1, currentBoard.symbolOptions.Count - 1];
		GameObject instance = GameObject.Instantiate(prefab);

		GameObject canvas = GameObject.Find("CanvasOverlay");

		// Scale and anchored position are captured before reparenting and restored after it, so
		// the prefab keeps its authored placement under the overlay canvas.
		Vector3	scale = instance.transform.localScale;
		Vector2	pos = (instance.transform as RectTransform).anchoredPosition;

		instance.transform.SetParent(canvas.transform);
		instance.transform.SetAsFirstSibling();
		instance.transform.localScale = scale;		
		(instance.transform as RectTransform).anchoredPosition = pos;

		view = instance.GetComponent<HackingBoardView>();
		view.SetupPieces(currentBoard);

		// The leading pieces not left for the player are filled in and stepped past. With 4
		// symbols and numSpacesToFill 2, symbols 0 and 1 are shown and currentIndex ends at 2.
		int toFill = currentBoard.sequence.Count - currentBoard.currentRound.numSpacesToFill;
		for (int i = 0; i < toFill; ++i)
		{
			view.SetSelection(currentBoard.currentIndex, currentBoard.sequence[i]);
			currentBoard.NextPiece();
		}

		newBoard = true;

		_generateNext = false;

		// Dojo is special case!
		if (GlobalSystems.Get<DojoSystem>().isDojo._)
		{
			float adjusted = currentBoard.currentRound.GetAdjustmentTime(loopArounds);
			if (adjusted > 0)
			{
				EndTimedGameSystem end = _manager.Get<EndTimedGameSystem>(false);
				if (end != null)
				{
					Debug.Log("Adjusting round time to: " + adjusted);
					end.roundTime = adjusted;
				}
			}
			_manager.Get<GameClockSystem>().enabled = true;
		}
	}

	public void GenerateNext()
	{
		_generateNext = true;

		_manager.Get<ProcessSaucerSwipeSystem>().enabled = false;
		_manager.Get<HighlightBoardPatternSystem>().useSound = true;
	}

	public void Step()
	{
		if (_generateNext)
		{
			if (!_firstGeneration)
			{
				// The round advances only from the second generation on. With numRounds 3 the
				// order is 0, 1, 2, then 0 again with loopArounds 1 and loopAround raised until
				// the loop ends.
				if ((currentRound + 1) >= _progression.numRounds)
				{
					currentRound = 0;
					Debug.Log("Looping around!");
					loopArounds++;
					loopAround = true;
				}
				else
				{
					currentRound++;
				}
			}

			_firstGeneration = false;
			Generate();
		}
	}

	public void OnEndOfLoop()
	{
		newBoard = false;
		loopAround = false;
	}

	public void Dispose()
	{
		currentBoard = null;
		view = null;
	}
}
