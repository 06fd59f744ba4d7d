/*
 * Base for powerups that an outside caller ticks with Update(dt) until it returns true. It holds
 * the SystemManager and instantiates Resources prefabs, wiring each to the manager and to
 * ProcessAOESystem when one exists. Spine animations in spawned prefabs have auto-update turned
 * off and are collected, so each Update call advances them with the powerup's own dt, and Dispose
 * forgets them.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;

public abstract class AbstractPowerup : Bombe.Disposable
{
	public SystemManager manager;
	public bool disposeFlag;
	
	public abstract void Initialize();
	
	public virtual bool Update(float dt)
	{
		if (_spineAnimations.Count > 0)
		{
			for(int i = 0; i < _spineAnimations.Count; ++i) 
			{
				_spineAnimations[i].Update(dt);	
			}
		}
		
		// The base never reports completion; the subclasses shown return true when they are done.
		return false;
	}
	
	public virtual void Dispose()
	{
		_spineAnimations.Clear();
	}
	
	protected virtual GameObject CreatePrefab(string resourcePath, Vector3? position = null)
	{
		var prefab = Resources.Load<GameObject>(resourcePath);
		
		var instance = Object.Instantiate(prefab);
		var item = instance.AddComponent<GeneratedPrefabItem>();
		item.SetManager(manager);
		
		// The AOE wiring only happens when Get returns a system.
		var aoeSystem = manager.Get<ProcessAOESystem>(false);
		if (aoeSystem != null)
		{
			var aoes = instance.GetComponentsInChildren<AreaOfEffect>();
			int i = aoes.Length;
			while(i-- > 0)
			{
				aoes[i].setNumSwipesToZero = true;
				aoes[i].SetSystem(aoeSystem);
			}
		}
		
		var anims = instance.GetComponentsInChildren<SkeletonAnimation>();
		if (anims.Length > 0)
		{
			for(int i = 0; i < anims.Length; ++i) 
			{
				anims[i].autoUpdate = false;	
			}
			_spineAnimations.AddRange(anims);
		}
		
		// Without a position the instance keeps the prefab's own position.
		if (position != null)
		{
			instance.transform.position = position.Value;
		}
		
		return instance;
	}
	
	protected List<SkeletonAnimation> _spineAnimations = new List<SkeletonAnimation>();
}
