/*
 * Ends a boss level when a boss-type swipe lands while the boss is vulnerable. That step closes
 * the tracking session, marks the boss view defeated, disables the sword and runs a sequence. The
 * sequence plays an optional "exit_level" sound, then runs a function that hides the boss's
 * skeleton animation and asks the screen-capture system for a blurred capture. Once that capture
 * completes, the exit scene loads. The sequence advances inside Step by the manager's step delta,
 * so Step must keep being called after the win.
 */
using Bombe;
using LANNEVAN.Sound;
using UnityEngine;

using System;

public class EndBossLevelSystem : Bombe.Disposable, IStepSystem, ISystem
{

	protected BossControllerSystem _boss;
	protected SystemManager _manager;
	protected ProcessSwipesSystem _swipes;
	protected ScriptRunner _script;

	protected Bombe.Disposable _screenCapHandle;


	protected string _exitScene;
	/// <summary>
	/// A null or empty exitScene sends the completion to "ResultsScene" instead.
	/// </summary>
	public EndBossLevelSystem(string exitScene)
	{
		_exitScene = exitScene;
	}

	public void Initialize(SystemManager manager)
	{
		_script = new ScriptRunner();
		_boss = manager.Get<BossControllerSystem>(true);
		_swipes = manager.Get<ProcessSwipesSystem>(true);
		_manager = manager;
	}

	public void Step()
	{	
		if(_boss.vulnerable && _swipes.swipesTriggered.Count > 0)
		{
			int i = _swipes.swipesTriggered.Count;
			bool swipedBoss = false;
			// Scans this step's triggered swipes from the last one and stops at the first
			// boss-type swipe.
			while(i --> 0)
			{
				Swipeable swipe = _swipes.swipesTriggered[i];
				if(swipe.type.Equals(SwipeType.Boss))
				{
					swipedBoss = true;
					break;
				}
			}
			// The handle is set when the capture listener is connected; after that, further boss
			// swipes are ignored.
			if(swipedBoss && _screenCapHandle == null)
			{
				Debug.Log("Got that boss!");
				_manager.Get<SessionTrackingSystem>(true).EndSession();
				Sequence sequence = new Sequence();


				SndMan sndMan = _manager.Get<SoundSystem>(true).manager;
				// play a sound 
                if (sndMan.HasSound("exit_level")) {
                    sequence.Add(new PlaySndMan(sndMan.GetSound("exit_level"), 1f));
                }

				sequence.Add(new CallFunction(()=>{
					Debug.Log ("Round over!");
					ScreenCapSystem cap = GlobalSystems.Get<ScreenCapSystem>(true);

					// The handle is kept so Dispose can disconnect the listener if the system goes
					// away first.
					_screenCapHandle = cap.completed.Connect (()=>{
						Debug.Log ("Screen cap done!");
						if(string.IsNullOrEmpty(_exitScene))
						{
							Preloader.Goto("ResultsScene");
						}
						else
						{
							Preloader.Goto(_exitScene);
						}
					}).Once(); 

					SkeletonAnimation animation = _boss.view.GetComponentInChildren<SkeletonAnimation>();
					
					if(animation != null)
					{
						animation.gameObject.SetActive(false);
					}

					cap.CaptureBlurred(6, 1);
					
				}));

				_script.Run(sequence);
				_boss.view.SetDefeated();
				_manager.Get<SwordSystem>(true).Disable();

			}
		}

		if(_script.running)
		{
			_script.Update(_manager.stepDeltaTime);
		}
	}

	public void Dispose()
	{
		if(_screenCapHandle != null)
			_screenCapHandle.Dispose ();
		_manager = null;
		_swipes = null;
		_boss = null;
	}

}
