/*
 * On a loop where a saucer was swiped with shields down and the vo channel is silent, plays one of
 * the "slashedShieldsDown" clips.
 */
using UnityEngine;
using Bombe;

public class SaucerSwipedVOSystem : Disposable, IStepSystem, ISystem
{
	protected ProcessSaucerSwipeSystem _saucerSwipes;
	protected SoundSystem _sound;
	
	public SaucerSwipedVOSystem()
	{
	}
	
	#region ISystem implementation
	public void Initialize (SystemManager manager)
	{
		_sound = manager.Get<SoundSystem>(true);
		
		_saucerSwipes = manager.Get<ProcessSaucerSwipeSystem>(true);
	}
	#endregion

	#region IStepSystem implementation
	public void Step ()
	{
		if (_saucerSwipes.saucerShieldDownSwipe && _sound.manager.GetChannel("vo").numActivePlaybacks == 0)
		{
			// Unity's integer Random.Range excludes its upper bound, so the suffix is 1, 2 or 3.
			_sound.manager.Play("slashedShieldsDown" + UnityEngine.Random.Range(1, 4));
		}
	}
	#endregion

	public void Dispose ()
	{
		_saucerSwipes = null;
		_sound = null;
	}
}
