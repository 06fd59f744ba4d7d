/*
 * On each step, for every swipe the swipe system triggered, resumes physics at normal time scale
 * and, when present, tutorial playback.
 */
using Bombe;

public class ProcessSuccessfulSwipeSystem : Disposable, IStepSystem, ISystem
{
	protected ProcessSwipesSystem _swipeSystem;
	protected SimulatePhysicsSystem _physics;
	protected SystemManager _manager;

	public void Initialize(SystemManager manager)
	{
		_manager = manager;
		_swipeSystem = manager.Get<ProcessSwipesSystem>(true);
		_physics = manager.Get<SimulatePhysicsSystem>(true);
	}

	public void Step()
	{
		int i = _swipeSystem.swipesTriggered.Count;
		// Only the count is used; each triggered swipe repeats the same resume, and zero swipes
		// leaves physics untouched.
		while (i-- > 0)
		{
			_physics.Resume();
			_physics.timeScale._ = 1;

			// -- Tutorial specific
			if (_manager.Has<TutorialPlaybackSystem>())
			{
				_manager.Get<TutorialPlaybackSystem>(true).Resume();
			}
		}
	}

	public void Dispose()
	{
		_manager = null;
		_physics = null;
		_swipeSystem = null;
	}
}
