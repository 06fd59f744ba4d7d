/*
 * Plays a random "inactivitySlash" voice line when saucer swiping is enabled, swipeables exist and
 * six seconds of step time pass without reset. The timer resets on hack completion, a new board,
 * while swiping is disabled, and after each line played.
 */
using UnityEngine;
using Bombe;

public class SaucerInactivityVOSystem : Disposable, IStepSystem, ISystem
{
	protected SoundSystem _sound;
	protected ProcessSaucerSwipeSystem _saucers;
	protected GenerateSaucerSystem _saucerGenerator;
	protected ProcessSwipesSystem _swipeSystem;
	protected BoardGeneratorSystem _boardGenerator;
	protected SystemManager _manager;
	
	protected float _timeoutTime = 6.0f;
	protected float _elapsed = 0.0f;
	
	public SaucerInactivityVOSystem()
	{
	}
	
	public void Initialize(SystemManager manager)
	{
		_sound = manager.Get<SoundSystem>();
		_manager = manager;
		_swipeSystem = manager.Get<ProcessSwipesSystem>();
		_saucers = manager.Get<ProcessSaucerSwipeSystem>();
		_saucerGenerator = manager.Get<GenerateSaucerSystem>();
		_boardGenerator = manager.Get<BoardGeneratorSystem>();
	}
	
	public void Step()
	{
		if (_saucerGenerator.hackCompleted || _boardGenerator.newBoard || !_saucers.enabled)
		{
			_elapsed = 0.0f;
		}
	
		if ( _saucers.enabled && _swipeSystem.swipeables.Count > 0)
		{
			_elapsed += _manager.stepDeltaTime;
			if (_elapsed >= _timeoutTime)
			{
				
				// If the vo channel is busy at the timeout, the timer is left running, so the line
				// plays on the first later step with the channel free.
				if (_sound.manager.GetChannel("vo").numActivePlaybacks == 0)
				{
					_sound.manager.PlayRandom("inactivitySlash");
					_elapsed = 0.0f;
				}
			}
		}
	}
	
	#region Disposable implementation
	public void Dispose ()
	{
		_saucers = null;
		_swipeSystem = null;
		_manager = null;
		_sound = null;
	}
	#endregion
}
