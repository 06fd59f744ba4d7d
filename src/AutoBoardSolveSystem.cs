/*
 * Plays a hands-off walkthrough of the hacking board in the tutorial, then hands control to the
 * main level. Initialize limits the board generator and saucer waves to one and turns off playback
 * input, the hand and pattern highlighting. The first Step builds one timed sequence of voice
 * lines, board generation, a simulated tap and a playback demo. Each later Step advances that
 * sequence by the manager's step time. The final step activates mainLevelObject and destroys
 * tutorialSystem, so both must be assigned before the sequence ends.
 */
using Bombe;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AutoBoardSolveSystem : Disposable, IStepSystem, ISystem
{
	protected SoundSystem					_sound;
	protected BoardGeneratorSystem			_gameBoard;
	protected ScriptRunner					_script;
	protected SystemManager					_manager;
	protected HighlightBoardPatternSystem	_highlightBoard;

	public	LevelSystems					mainLevelObject;
	public LevelSystems						tutorialSystem;

	protected GameObject					_tutorialHand;

	protected bool							_enabled = true;

	public AutoBoardSolveSystem(GameObject tutorialHand)
	{
		_tutorialHand = tutorialHand;
	}
	public void Initialize(SystemManager manager)
	{
		_sound = manager.Get<SoundSystem>();
		_script = new ScriptRunner();
		_gameBoard = manager.Get<BoardGeneratorSystem>();
		// With one round, BoardSolvedSystem's check currentRound + 1 >= maxRounds is true for
		// round 0 (0 + 1 >= 1), so the tutorial board counts as the last one.
		_gameBoard.maxRounds = 1;
		_manager = manager;

		manager.Get<PlaybackInputSystem>().enabled = false;
		manager.Get<GenerateSaucerSystem>().totalWaves = 1;
		manager.Get<TutorialHandSystem>().m_drawHand = false;

		_highlightBoard			= manager.Get<HighlightBoardPatternSystem>();
		_highlightBoard.useSound = false;
		_highlightBoard.enabled = false;
	}

	public void Step()
	{
		if (!_script.running && _enabled)
		{
			// This is cleared on the first pass and never set again, so the sequence is built and
			// run only once.
			_enabled = false;

			var s = new Sequence();

			s.Add(new Delay(2));
			//Have shields?
			s.Add(new PlaySndMan(_sound.manager.GetSound("haveShields")));
			// GenerateNext only raises a flag; the board is built on the generator's next Step,
			// which is why a short delay comes before the new view is touched.
			s.Add(new CallFunction(() => _manager.Get<BoardGeneratorSystem>().GenerateNext()));
			s.Add(new Delay(0.1f));

			s.Add(new CallFunction(() => {
				_manager.Get<BoardGeneratorSystem>().view.allowClicks = false;
				_manager.Get<HighlightBoardPatternSystem>().useSound = false;
			}));

			//tablet
			s.Add(new Delay(1));
			s.Add(new PlaySndMan(_sound.manager.GetSound("useTablet")));

			//They use patterns man
			s.Add(new PlaySndMan(_sound.manager.GetSound("theyUsePatterns")));

			//Show patterns
			s.Add(new CallFunction(() => { _highlightBoard.enabled = true; _highlightBoard.sholdStartPlay = true; }));
			s.Add(new Delay(3));

			//pattern is made of shapes
			s.Add(new PlaySndMan(_sound.manager.GetSound("patternsMadeOfShapes")));

			//Call out pattern
			s.Add(new PlaySndMan(_sound.manager.GetSound("callOutPattern")));

			//Hand Tutorial
			s.Add(new CallFunction(() => {
				// Index 1 of the current sequence is the symbol the demo taps. The input position,
				// the hand placement and the emitted tap all use this same element, so they must
				// stay in step.
				Vector3 pos = _gameBoard.view.PositionOf(_gameBoard.currentBoard.sequence[1]);
				_manager.Get<TutorialHandSystem>().m_drawHand = true;
				_manager.Get<ProcessInputSystem>().AddInput(pos.x, pos.y);

			}));
			s.Add(new Delay(0.6f));
			s.Add(new CallFunction(() => {

				// Move Hand
				RectTransform rect = _tutorialHand.transform as RectTransform;

				// The hand is placed in its own RectTransform's anchored space, not at the world
				// position given to the input above.
				Vector3 pos = _gameBoard.view.AnchoredPositionOf(_gameBoard.currentBoard.sequence[1], rect);

				rect.anchoredPosition = pos;

				_tutorialHand.SetActive(true);
			}));
			s.Add(new Delay(0.6f));
			s.Add(new CallFunction(() => {
				_manager.Get<TutorialHandSystem>().m_drawHand = false;
				// Clicks on the view were turned off earlier, so the tap is simulated by emitting
				// buttonTapped directly.
				_gameBoard.view.buttonTapped.Emit(_gameBoard.currentBoard.sequence[1]);
			}));

			//show playback
			s.Add(new Delay(2));
			s.Add(new CallFunction(() => { _manager.Get<PlaybackInputSystem>().enabled = true; _manager.Get<TutorialHandSystem>().m_drawHand = true; }));
			s.Add(new Delay(2));
			s.Add(new CallFunction(() => _manager.Get<TutorialHandSystem>().m_drawHand = false));
			s.Add(new Delay(2));
			//hand-off back to the original system
			s.Add(new CallFunction(() => {
				mainLevelObject.gameObject.SetActive(true);
				mainLevelObject.enabled = true;
				UnityEngine.Object.Destroy(tutorialSystem);
			}));

			_script.Run(s);
		}

		if (_script.running)
		{
			// This also runs on the step in which the script was started.
			_script.Update(_manager.stepDeltaTime);
		}
	}

	public void Dispose()
	{
		_gameBoard = null;
		_script = null;
		_manager = null;
	}
}
