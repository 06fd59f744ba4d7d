/*
 * Tracks spawned prefab items and, once every added item has been removed, resumes tutorial
 * playback and physics. AddItem arms a watch that Step checks each tick; Step fires the resume
 * once and disarms until the next AddItem. Dispose destroys any items still listed.
 */
using System.Collections.Generic;
using Bombe;
using UnityEngine;

public class GeneratedPrefabSystem : Disposable, IStepSystem, ISystem
{
	protected SystemManager _manager;
	protected bool _watchForRemoval;
	protected List<GeneratedPrefabItem> _items = new List<GeneratedPrefabItem>();

	// -- Tutorial specific

	protected bool _shouldResumeOnRemovePrefab = true;

	public void Initialize(SystemManager manager)
	{
		_manager = manager;
	}

	public void Step()
	{
		if (_watchForRemoval && _shouldResumeOnRemovePrefab && _items.Count == 0)
		{
			_watchForRemoval = false;
			_manager.Get<TutorialPlaybackSystem>(true).Resume();
			_manager.Get<SimulatePhysicsSystem>(true).Resume();
		}
	}

	public void RemoveItem(GeneratedPrefabItem item)
	{
		_items.Remove(item);
	}

	public void AddItem(GeneratedPrefabItem item)
	{
		_watchForRemoval = true;
		_items.Add(item);
	}

	public void Dispose()
	{
		_manager = null;
		int i = _items.Count;
		while (i-- > 0)
		{
			Object.Destroy(_items[i].gameObject);
		}
	}
}
