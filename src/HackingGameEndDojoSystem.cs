using UnityEngine;
using Bombe;

/// <summary>
/// Dojo ending: it fires when the timer percentage reaches zero, not when the waves run out.
/// </summary>
public class HackingGameEndDojoSystem : Disposable, IStepSystem, ISystem
{
	protected GenerateSaucerSystem _saucerGenerator;
	protected EndTimedGameSystem _timedGame;
	protected BoardGeneratorSystem _board;
	protected ScriptRunner _script = new ScriptRunner();
	protected SystemManager _manager;
	protected SoundSystem _sound;
	protected Disposable _screenCapHandle = null;
	protected bool _ended;
	
	public HackingGameEndDojoSystem ()
	{
	}
	
	public void Initialize(SystemManager manager)
	{
		_timedGame = manager.Get<EndTimedGameSystem>();
		_saucerGenerator = manager.Get<GenerateSaucerSystem>();
		_sound = manager.Get<SoundSystem>();
		_board = manager.Get<BoardGeneratorSystem>();
		_manager = manager;
	}
	
	public void Step ()
	{
		bool hasZeroScore = false;
		// _ended starts the end once: the timer stays out after its script ends, and a second pass
		// would read the session that EndSession has cleared.
		if (_timedGame.percentage <= 0 && !_ended)
		{
			_ended = true;
			// Board taps are blocked first so no more input gets in during the exit sequence.
			_board.view.allowClicks = false;
			SessionTrackingSystem track = _manager.Get<SessionTrackingSystem>(false);
			if (track != null)
			{
				// Read before EndSession so the zero-score voice line can be chosen.
				hasZeroScore = (track.session.score == 0);
				track.EndSession();
			}

			_script.Run(
				new Sequence(
					new PlaySndMan(_sound.manager.GetSound(hasZeroScore ? "exit_level_zero" : "exit_level")),
					new CallFunction(() =>
					{
						ScreenCapSystem screenCap = GlobalSystems.Get<ScreenCapSystem>();
						// Once() lets the completion handler run a single time; only the capture's
						// completion goes to the results scene.
						_screenCapHandle = screenCap.completed.Connect(() =>
						{
							Debug.Log ("Screen cap done!");
							Preloader.Goto("ResultsScene");
						}).Once();
						screenCap.CaptureBlurred(6, 1);
					})
				)
			);
		}
		
		if (_script.running) _script.Update(_manager.stepDeltaTime);
	}

	public void Dispose ()
	{
		if (_screenCapHandle != null) _screenCapHandle.Dispose();
		_saucerGenerator = null;
	}
}
