/*
 * Pausing saves the time system's timeScale value and behavior, then sets the scale to zero.
 * Unpausing restores both. The nowPaused != wasPaused check keeps a repeated pause from recording
 * zero as the previous scale.
 */
using Bombe;

public class PauseSystem : Disposable, IStepSystem, ISystem
{
	public Value<bool> isPaused { get; private set; }

	TimeSystem _timeSystem;
	float _prevTimescale;
	Behavior _timescaleBehavior;

	public void Initialize(SystemManager manager)
	{
		_timeSystem = manager.Get<TimeSystem>(true);
		isPaused = new Value<bool>(false, OnPauseChanged);
	}

	void OnPauseChanged(bool nowPaused, bool wasPaused)
	{
		if(nowPaused != wasPaused)
		{
			if(nowPaused == true)
			{
				// The behavior is kept as well, so an animation running on timeScale resumes after
				// unpausing.
				_timescaleBehavior = _timeSystem.timeScale.behavior;
				_prevTimescale = _timeSystem.timeScale._;
				_timeSystem.timeScale._ = 0f;
			}
			else
			{
				_timeSystem.timeScale._ = _prevTimescale;
				_timeSystem.timeScale.behavior = _timescaleBehavior;
			}
		}
	}

	public void Step()
	{

	}

	public void Dispose()
	{
		_timeSystem = null;
	}
}
