/*
 * Wraps Unity's global time scale in an animated value. Each step advances it by the manager's
 * delta time, and every change reaches Time.timeScale through the callback.
 */
using Bombe;

public class TimeSystem : Disposable, IStepSystem, ISystem
{
	public AnimatedFloat timeScale { get; private set; }

	SystemManager _manager;

	public void Initialize(SystemManager manager)
	{
		_manager = manager;
		timeScale = new AnimatedFloat(1f, OnTimeScaleChange);
	}

	public void Step()
	{
		// The manager's delta is unscaled, so an animation toward a nonzero scale still progresses
		// while the scale is zero.
		timeScale.Update(_manager.stepDeltaTime);
	}

	void OnTimeScaleChange(float nNewVal, float nOldVal)
	{
		UnityEngine.Time.timeScale = nNewVal;
	}

	public void Dispose()
	{
		_manager = null;
	}
}
