using Bombe;
using UnityEngine;

/// <summary>
/// An item swiped that still has swipes left is juggled: it is sent back up to JUGGLE_PEAK, shows
/// its juggle effect, takes the look of the swipes it has left, and voices the "&lt;id&gt;Juggle"
/// group when the level loaded one.
/// </summary>
public class ProcessJuggleSystem : Disposable, IStepSystem, ISystem
{
	/// <summary>
	/// The height (world y) a juggled item rises to.
	/// </summary>
	public const float JUGGLE_PEAK = 3f;

	private ProcessSwipesSystem _swipeSystem;
	private SpawnWaveSystem _spawn;
	private SoundSystem _sound;
	private CleanupDeadParticleSystem _cleanup;

	public void Initialize(SystemManager manager)
	{
		_swipeSystem = manager.Get<ProcessSwipesSystem>(true);
		_spawn = manager.Get<SpawnWaveSystem>(false);
		_sound = manager.Get<SoundSystem>(false);
		_cleanup = manager.Get<CleanupDeadParticleSystem>(false);
	}

	public void Step()
	{
		for (int i = 0; i < _swipeSystem.swipesTriggered.Count; i++)
		{
			Swipeable item = _swipeSystem.swipesTriggered[i];
			if (item == null || item.numSwipes <= 0)
			{
				continue;
			}

			SimPhysics physics = item.GetComponent<SimPhysics>();
			if (physics != null && _spawn != null)
			{
				float height = Mathf.Max(1f, JUGGLE_PEAK - item.transform.position.y);
				physics.velocity = new Vector3(physics.velocity.x * 0.5f, _spawn.GetVelocityForHeight(height, physics.mass), 0);
			}

			if (item.itemMeta != null)
			{
				if (item.itemMeta.juggleEffect != null)
				{
					GameObject effect = Object.Instantiate(item.itemMeta.juggleEffect) as GameObject;
					effect.transform.position = new Vector3(item.transform.position.x, item.transform.position.y, 0f);
					if (_cleanup != null)
					{
						_cleanup.AddParticleSystem(effect.GetComponentsInChildren<ParticleSystem>());
					}
				}
				if (_sound != null && _sound.manager != null && _sound.manager.HasGroup(item.itemMeta.id + "Juggle"))
				{
					_sound.manager.PlayRandom(item.itemMeta.id + "Juggle");
				}
			}

			ResolveVisualState(item);
		}
	}

	/// <summary>
	/// The look of an item follows the swipes it has taken: its Spine animations play "Idle"
	/// before the first swipe and "Hit" plus the count after (kept in prevState, so a look is set
	/// once).
	/// </summary>
	public void ResolveVisualState(Swipeable item)
	{
		int taken = item.totalSwipes - item.numSwipes;
		string state = taken <= 0 ? "Idle" : "Hit" + taken;
		if (state == item.prevState)
		{
			return;
		}
		item.prevState = state;
		SkeletonAnimation[] anims = item.GetComponentsInChildren<SkeletonAnimation>();
		for (int i = 0; i < anims.Length; i++)
		{
			anims[i].state.SetAnimation(0, state, true);
		}
	}

	public void Dispose()
	{
		_swipeSystem = null;
		_spawn = null;
		_sound = null;
		_cleanup = null;
	}
}
