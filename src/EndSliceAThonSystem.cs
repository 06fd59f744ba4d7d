/*
 * Ends a slice-a-thon round after three missed items. Each Step counts misses among the items
 * DestroyOutOfBoundsSystem removed this step, then plays a numbered miss sound and updates the
 * miss UI. On reaching three it closes the tracking session, stops spawning and plays
 * "exit_level". On later steps, once the "vo" channel is silent and no physics items remain, it
 * requests a blurred screen capture whose completion loads "ResultsScene".
 */
using Bombe;
using LANNEVAN.Sound;
using UnityEngine;

using System;

public class EndSliceAThonSystem : Bombe.Disposable, IStepSystem, ISystem
{
	protected DestroyOutOfBoundsSystem _boundsCleanup;
	protected SpawnWaveSystem _spawnSystem;
	protected SessionTrackingSystem _tracking;
	protected ProcessSwipesSystem _swipeSystem;

	protected bool _exiting;
	protected int _missed;

	protected MissUI _missedItemUI;
	protected SoundSystem _sound;

	protected Bombe.Disposable _screenCapHandle;
	protected SystemManager _manager;
	
	
	public EndSliceAThonSystem(MissUI missedItemUI)
	{

		_missedItemUI = missedItemUI;
	}

	public void Initialize(SystemManager manager)
	{
		_boundsCleanup = manager.Get<DestroyOutOfBoundsSystem>(true);
		_sound = manager.Get<SoundSystem>(true);
		_spawnSystem = manager.Get<SpawnWaveSystem>(true);
		_swipeSystem = manager.Get<ProcessSwipesSystem>(true);
		_tracking = manager.Get<SessionTrackingSystem>(true);
		_manager = manager;
	}
	
	public void Step()
	{
		int missedPrev = _missed;
		if(_boundsCleanup.destroyedSwipeables.Count > 0)
		{
			for(int i = 0; i < _boundsCleanup.destroyedSwipeables.Count; i++)
			{
				Swipeable swipe = _boundsCleanup.destroyedSwipeables[i];

				// These two item ids are not counted as misses.
				if(swipe.itemMeta.id == "pizzaShake" || swipe.itemMeta.id == "waterBalloon")
				{
					continue;
				}
				// Smoke bombs, incoming hazards and powerups leaving the screen are not misses.
				if(!swipe.type.Equals(SwipeType.SmokeBomb) && !swipe.type.Equals(SwipeType.IncomingHazard) && !swipe.type.Equals(SwipeType.Powerup))
				{
					_missed ++;
				}
			}
		}

		if(missedPrev != _missed)
		{
			Debug.Log("Missed " + (_missed - missedPrev) + " items!");
			Debug.Log("New total: " + _missed);
			// The sound id follows the running total, e.g. "miss1" or "miss2". Two misses in one
			// step from a total of 2 play "miss4".
			_sound.manager.Play("miss" + _missed);
			// The UI shows at most three misses, even when the total goes past three.
			_missedItemUI.SetMisses(Mathf.Clamp(_missed, 0, 3));
		}

		if(_missed >= 3)
		{
			// _exiting makes the end-of-round setup run once; the capture waits for a later step.
			if(!_exiting)
			{
				_tracking.EndSession();
				_spawnSystem.enabled = false; //stop spawning new 
				_exiting = true;
				_sound.manager.Play("exit_level");
			}
			else if(_screenCapHandle == null 
				&& _sound.manager.GetChannel("vo").numActivePlaybacks == 0
				&& _manager.Get<SimulatePhysicsSystem>(false).items.Count == 0)
			{
				ScreenCapSystem cap = GlobalSystems.Get<ScreenCapSystem>(true);
				_screenCapHandle = cap.completed.Connect (()=>{
					Debug.Log ("Screen cap done!");
					Preloader.Goto("ResultsScene");
				}).Once(); 
				
				cap.CaptureBlurred(6, 1);
			}
		}
	}

	public void Dispose()
	{
		if(_screenCapHandle != null)
			_screenCapHandle.Dispose ();
		_tracking = null;
		_boundsCleanup = null;
		_sound = null;
	}
}
