/*
 * Drives the boss. Each Step advances its view by the game clock. Once the boss has waited two
 * seconds, it attacks with probability attackProbability and jumps otherwise. After acting, it
 * waits until the view reports Idle again, which re-arms the timer. State changes also play the
 * jump and land clips registered on the "bossFX" channel during Initialize.
 */
using System;
using System.CodeDom.Compiler;
using Bombe;
using UnityEngine;
using UnityEngine.UI; 
using LANNEVAN.Util;

using System.Security.Cryptography;



public class BossControllerSystem : Disposable, IStepSystem, ISystem
{
	
	public BossView		view {get;protected set;}

	public float 		attackProbability = 0.35f;

	public bool 		vulnerable 
	{
		get;
		protected set;
	}
	
	protected GameClockSystem 	_clock;
	protected Disposable		_stateChange;
	protected System.Random		_rand;
	/// <summary>
	/// A fixed seed makes the sequence of attack and jump choices repeat; ResetRandom can restart
	/// it or replace the seed.
	/// </summary>
	protected int				_seed = 23453;

	protected bool 				_makeActionFlag;
	
	protected float				_timeToWaitBeforeAction = 2;
	protected float				_elapsed = 0;
	protected SoundSystem 		_sounds;

	public BossControllerSystem(BossView view)
	{
		this.view = view;
		_rand = new System.Random(_seed);
		_makeActionFlag = true;
	}

	public void Initialize(SystemManager manager)
	{
		_clock = manager.Get<GameClockSystem>(true);
		_stateChange = view.state.changed.Connect(OnStateChange);
		_sounds = manager.Get<SoundSystem>();
		
		_sounds.manager.CreateChannel("bossFX", 3, false, false);
		
		if(view.jumpSound != null)
		{
			_sounds.manager.AddClip(view.jumpSound, "bossJump", "bossFX");
		}

		if(view.landSound != null)
		{
			_sounds.manager.AddClip(view.landSound, "bossLand", "bossFX");
		}

		if(view.hitSound != null)
		{
			_sounds.manager.AddClip(view.hitSound, "bossMiss", "bossFX");
		}

		var swipeable = view.character.GetComponentInChildren<Swipeable>();
		swipeable.SetSystem(manager.Get<ProcessSwipesSystem>());
	}
	
	public void Step()
	{
		view.Step(_clock.dt);
		
		if(_makeActionFlag && view.enabled && !vulnerable) 
		{
			_elapsed += _clock.dt;
			if(_elapsed >= _timeToWaitBeforeAction) 
			{
				// With the default 0.35, a draw of 0.2 attacks and a draw of 0.5 jumps.
				if(vulnerable == false && _rand.NextFloat() <= attackProbability) 
				{
					view.Attack();
				}
				else 
				{
					view.Jump();
				}
				_makeActionFlag = false;
				_elapsed = 0;
				
			}
		}
	}

	/// <summary>
	/// Every BackgroundVariant under the view that has not been swapped is swapped once; variants
	/// already swapped are left alone.
	/// </summary>
	public void SetVulnerable(bool isVulnerable)
	{
		vulnerable = isVulnerable;
		view.SetToVulnerable();

		BackgroundVariant[] bgs = view.GetComponentsInChildren<BackgroundVariant>();
		for(int i =0; i < bgs.Length; i++) 
		{
			if(!bgs[i].swapped) 
			{
				bgs[i].Swap();
			}
		}
	}
	
	protected void OnStateChange(BossView.State newState, BossView.State prevState)
	{
		if(newState.Equals(BossView.State.Idle))
		{
			_makeActionFlag = true;
			_elapsed = 0;
		}

		if(newState.Equals(BossView.State.Jumping))
		{
			_sounds.manager.Play("bossJump");
		}

		if(newState.Equals(BossView.State.Landing))
		{
			_sounds.manager.Play("bossLand");
		}
	}

	/// <summary>
	/// The default of -1 reseeds with the stored seed, restarting the same sequence. Any
	/// non-negative value becomes the new stored seed.
	/// </summary>
	public void ResetRandom(int seed = -1)
	{
		if(seed > -1) 
		{
			_seed = seed;
		}

		_rand = new System.Random(_seed);
	}
	
	public void Dispose()
	{
		if(_stateChange != null)
		{
			_stateChange.Dispose();
		}
		
		_clock = null;
	}
}
