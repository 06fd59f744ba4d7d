using System.Collections.Generic;
using Bombe;
using UnityEngine;

/// <summary>
/// Moves the hazards thrown at the player (no physics) from startPosition to targetPosition over
/// timeToTarget, warning near the end. One that arrives unswiped hits: it is listed in hits for
/// that step, plays the "incomingHit" group, and then sticks to the screen for STICK_TIME (when
/// shouldStickToScreen) or goes at once. Swiped, destroyed or flagged hazards leave the list.
/// </summary>
public class ProcessIncomingHazardSystem : Disposable, IEndLoopSystem, IStepSystem, ISystem
{
	public const float WARNING_FRACTION = 0.75f;
	public const float STICK_TIME = 2f;

	public List<IncomingItem> items { get; private set; }
	public List<IncomingItem> hits { get; private set; }
	/// <summary>Cleared while a tutorial pause holds the hazards (PausePlaybackAction).</summary>
	public bool enabled = true;

	private SystemManager _manager;
	private GameClockSystem _clock;
	private SoundSystem _sound;

	public ProcessIncomingHazardSystem()
	{
		items = new List<IncomingItem>();
		hits = new List<IncomingItem>();
	}

	public void Initialize(SystemManager manager)
	{
		_manager = manager;
		_clock = manager.Get<GameClockSystem>(false);
		_sound = manager.Get<SoundSystem>(false);
	}

	public void AddItem(IncomingItem item)
	{
		if (!items.Contains(item))
		{
			items.Add(item);
		}
	}

	public void Step()
	{
		if (!enabled) return;
		float dt = _clock != null ? _clock.dt : _manager.stepDeltaTime;
		int i = items.Count;
		while (i-- > 0)
		{
			IncomingItem item = items[i];
			Swipeable swipe = item != null ? item.GetComponent<Swipeable>() : null;
			if (item == null || (swipe != null && swipe.numSwipes <= 0))
			{
				items.RemoveAt(i);
				continue;
			}
			if (item.destroyFlag)
			{
				items.RemoveAt(i);
				Object.Destroy(item.gameObject);
				continue;
			}

			if (item.isStuckToScreen)
			{
				item.timeStuck += dt;
				item.destroyFlag = item.timeStuck >= STICK_TIME;
				continue;
			}

			item.elapsed += dt;
			float t = item.timeToTarget > 0 ? Mathf.Clamp01(item.elapsed / item.timeToTarget) : 1f;
			item.transform.position = Vector3.Lerp(item.startPosition, item.targetPosition, t);
			if (item.autoRotate)
			{
				item.transform.Rotate(item.angularVelocity * dt);
			}
			item.warningFlag = t >= WARNING_FRACTION;

			if (t >= 1f)
			{
				hits.Add(item);
				if (_sound != null && _sound.manager != null && _sound.manager.HasGroup("incomingHit"))
				{
					_sound.manager.PlayRandom("incomingHit");
				}
				if (item.shouldStickToScreen)
				{
					item.isStuckToScreen = true;
				}
				else
				{
					item.destroyFlag = true;
				}
			}
		}
	}

	public void OnEndOfLoop()
	{
		hits.Clear();
	}

	public void Dispose()
	{
		items.Clear();
		hits.Clear();
		_manager = null;
		_clock = null;
		_sound = null;
	}
}
