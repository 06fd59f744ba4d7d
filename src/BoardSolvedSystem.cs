/*
 * Runs the end-of-board sequence once per board. When the current board becomes solved, it counts
 * a wave, plays success audio and replays the pattern quickly. It then hides and deactivates the
 * board view, tells the saucer system the hack is done, and emits solved with whether the last
 * round was reached. Each Step advances the running script.
 */
using UnityEngine;
using Bombe;

public class BoardSolvedSystem : Disposable, IStepSystem, ISystem
{
	protected SystemManager _manager;
	protected BoardGeneratorSystem _gameBoard;
	protected ScriptRunner _script;
	protected bool _active;

	public Signal<bool> solved { get; protected set; }

	public BoardSolvedSystem()
	{
		solved = new Signal<bool>();
	}

	public void Initialize(SystemManager manager)
	{
		_manager = manager;
		_gameBoard = _manager.Get<BoardGeneratorSystem>();
		_script = new ScriptRunner();
	}
	
	public void Step()
	{
		if(_gameBoard.newBoard)
		{
			_active = true;
		}

		if (_active && _gameBoard.currentBoard.solved && !_script.running)
		{
			SessionTrackingSystem tracker = _manager.Get<SessionTrackingSystem>(false);
			if (tracker != null && tracker.session != null)
			{
				tracker.session.waves++;
			}

			// This is cleared so the sequence starts once per board; solved stays true until the
			// next board sets _active again.
			_active = false;

			_script.Run(
				new Sequence(
					new CallFunction(() =>
					{
						if (GlobalSystems.Get<DojoSystem>().isDojo._)
						{
							_manager.Get<EndTimedGameSystem>().PauseTime(true);
						}

						HighlightBoardPatternSystem play = _manager.Get<HighlightBoardPatternSystem>();
						// Success lines play only while pattern sound is on, and the tutorial's
						// auto-solve turns it off.
						if (play.useSound)
						{
							SoundSystem sys = _manager.Get<SoundSystem>();
							sys.manager.PlayRandom("hackSuccess");
						}
					}),

					new Delay(0.5f),

					new CallFunction(() => {
						HighlightBoardPatternSystem play = _manager.Get<HighlightBoardPatternSystem>();
						SoundSystem sys = _manager.Get<SoundSystem>();
						play.useSound = false;
						// The steps wait 0.5, 1.5 and 0.76 s, so the view is deactivated about
						// 2.76 s after the solve is noticed.
						play.delayBetweenHighlights = 0.1f;
						play.sholdStartPlay = true;
						sys.manager.Play("hackSuccessSFX", 0.5f);
					}),

					new Delay(1.5f),

					new CallFunction(() => _gameBoard.view.HideBoard()),

					new Delay(0.76f),

					new CallFunction(() =>
					{
						// Remove highlights and pieces from view
						_gameBoard.view.gameObject.SetActive(false);

						GenerateSaucerSystem saucers = _manager.Get<GenerateSaucerSystem>();

						saucers.HackCompleted();

						// Emits true once the current round is the last of maxRounds.
						solved.Emit(_gameBoard.currentRound + 1 >= _gameBoard.maxRounds);
					}	
					)
				)
			);
		}

		if (_script.running)
		{
			_script.Update(_manager.stepDeltaTime);
		}
	}
	public void Dispose()
	{
	}
}
