/*
 * Keeps the round clock. Each Step scales the manager's step delta by the global time scale and by
 * the local animated timeScale, then adds the result to elapsedSeconds while enabled. For example,
 * 0.02 s at a global scale of 0.5 and a local scale of 0.5 gives a dt of 0.005.
 */
using Bombe;
using UnityEngine;
public class GameClockSystem : Bombe.Disposable, IStepSystem, ISystem
{
	public float elapsedSeconds;

	private SystemManager _manager;
	
	private TimeSystem _timeSystem;
	
	public GameClockSystem()
	{
		dt = 0;
		timeScale = new AnimatedFloat(1f);
	}
	
	public float dt
	{
		get;
		private set;
	}
	
	public AnimatedFloat timeScale
	{
		get;
		private set;
	}
	
	public void Initialize(SystemManager manager)
	{
		_manager = manager;
		_timeSystem = GlobalSystems.Get<TimeSystem>(true);
	}

	public bool enabled = true;

	public void Step()
	{
		dt = _manager.stepDeltaTime;
		if(_timeSystem != null)
		{
			dt *= _timeSystem.timeScale._;
		}
		// The animation advances with the globally scaled delta, before its own scale is applied.
		timeScale.Update(dt);
		dt *= timeScale._;
		// dt stays current while disabled; only elapsedSeconds stops.
		if(enabled) {
			elapsedSeconds += dt;
		}
	}
	
	public void Dispose()
	{
		_manager = null;
		_timeSystem = null;
	}
}
