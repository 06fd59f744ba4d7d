/*
 * Handles swipes on saucers and scores cleared waves. It turns on when the generator reports a new
 * wave or a completed hack; a new wave marks it unsolved, and in dojo also resets the timer and
 * stops the game clock, while a completed hack marks it solved. While unsolved, swiped saucers
 * with a juggle effect spawn particles handed to cleanup. While solved, it flags shield-down
 * swipes for one loop, and when no swipeables remain it scores, stops the clock, asks for the next
 * wave and turns off.
 */
using UnityEngine;
using Bombe;

public class ProcessSaucerSwipeSystem : Disposable, IEndLoopSystem, ISystem
{
	public bool saucerShieldDownSwipe = false;
	public bool enabled = false;
	
	protected GenerateSaucerSystem _saucerGenerator;
	protected ProcessSwipesSystem _swipeSystem;
	protected SoundSystem _sounds;
	protected SystemManager _manager;
	protected ScriptRunner _script;
	protected bool _solved = false;
	
	private ScoreUIHacking _scoreUI;
	private SessionTrackingSystem _tracker;
	protected bool _isDojo = false;

	public ProcessSaucerSwipeSystem()
	{
	}
	
	public Signal gameComplete
	{
		get;
		protected set;
	}
	
	public void Initialize(SystemManager manager)
	{
		_sounds = manager.Get<SoundSystem>();
		_saucerGenerator = manager.Get<GenerateSaucerSystem>();
		_script = new ScriptRunner();
		_manager = manager;
		
		_swipeSystem = manager.Get<ProcessSwipesSystem>();
		gameComplete = new Signal();
		
		_scoreUI = GameObject.Find("ScoreUIHacking").GetComponent<ScoreUIHacking>();
		_tracker = manager.Get<SessionTrackingSystem>(false);
		
		_isDojo = GlobalSystems.Get<DojoSystem>().isDojo._;
	}
	
	public void Step()
	{	
		// Both generator flags last one loop, so this runs only on the Step of a spawn or shield
		// drop.
		if (_saucerGenerator.generatedNew || _saucerGenerator.hackCompleted)
		{
			enabled = true;
			
			if (_saucerGenerator.generatedNew)
			{
				if (_isDojo)
				{
					_manager.Get<EndTimedGameSystem>().ResetTime();
					_manager.Get<GameClockSystem>().enabled = false;
				}
				
				_solved = false;
			}
			
			if (_saucerGenerator.hackCompleted)
			{
				_solved = true;
			}
		}
		
		if (!enabled) return;
		
		if (!_solved)
		{
			if (_swipeSystem.swipesTriggered.Count > 0)
			{
				int i = _swipeSystem.swipesTriggered.Count;
				while (i-->0)
				{
					Swipeable swipeable = _swipeSystem.swipesTriggered[i];
					
					if (swipeable.itemMeta.juggleEffect != null)
					{
						GameObject particles = GameObject.Instantiate(swipeable.itemMeta.juggleEffect) as GameObject;
						particles.transform.position = new Vector3(swipeable.transform.position.x, swipeable.transform.position.y, 0.0f);
					
						CleanupDeadParticleSystem cleanup = _manager.Get<CleanupDeadParticleSystem>();
						if (cleanup != null) cleanup.AddParticleSystem(particles.GetComponentsInChildren<ParticleSystem>());
					}
				}
			}
		}
		else
		{
			saucerShieldDownSwipe = _swipeSystem.swipesTriggered.Count > 0;
			if (_swipeSystem.swipeables.Count == 0)
			{				
				// Outside dojo this always passes; in dojo the wave ends only while the timed game
				// has not reached its end.
				if (!GlobalSystems.Get<DojoSystem>().isDojo._ || !_manager.Get<EndTimedGameSystem>().endGame)
				{
					if (!_manager.Has<TutorialHandSystem>())
					{
						// No points while a tutorial hand is present; otherwise 12 becomes 16,
						// also written into any tracked session.
						int score = _scoreUI.score + 4;
						if (_tracker != null && _tracker.session != null) _tracker.session.score = score;
						
						_scoreUI.SetScore(score);
					}
					
					if (_manager.Has<GameClockSystem>())
					{
						_manager.Get<GameClockSystem>().enabled = false;
					}
					
					_saucerGenerator.Generate();
					enabled = false;
				}
			}	
		}
		
		if (_script.running) _script.Update(_manager.stepDeltaTime);
	}
	
	#region IEndLoopSystem implementation
	public void OnEndOfLoop ()
	{
		saucerShieldDownSwipe = false;
	}
	#endregion
	
	#region IDisposable implementation
	public void Dispose ()
	{
	}
	#endregion
}
