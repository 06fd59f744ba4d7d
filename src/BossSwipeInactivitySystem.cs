/*
 * While the boss is vulnerable and its view is enabled, plays "bossSliceTimeout" every six seconds
 * of step time. The countdown starts at zero, so the first sound plays on the first such step. The
 * countdown keeps its value while the condition is false.
 */
using System.CodeDom.Compiler;
using Bombe;
using UnityEngine;
using UnityEngine.UI; 
using LANNEVAN.Util;

using System.Security.Cryptography;



public class BossSwipeInactivitySystem : Disposable, IStepSystem, ISystem
{
	protected BossControllerSystem		_boss;
	protected SoundSystem				_sound;

	protected float 					_timeToTimeout = 6;
	protected float 					_elapsed;
	protected SystemManager				_manager;

	public void Initialize(SystemManager manager)
	{
		_boss = manager.Get<BossControllerSystem>();
		_sound = manager.Get<SoundSystem>();
		_manager = manager;
	}

	public void Step()
	{
		if(_boss.vulnerable && _boss.view.enabled) 
		{
			_elapsed -= _manager.stepDeltaTime;
			if(_elapsed <= 0) 
			{
				_elapsed = _timeToTimeout;
				_sound.manager.Play("bossSliceTimeout");
			}

		}
	}

	public void Dispose() 
	{
		_sound = null;
		_boss = null;
		_manager = null;
	}
}
