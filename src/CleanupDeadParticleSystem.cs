/*
 * Delays destroying finished effects until the end of the loop. Each particle system gets a timer
 * component that counts its duration down every frame. Step queues objects whose timer has gone
 * negative, and tracked objects left with no children and no component besides Transform.
 * OnEndOfLoop destroys everything queued.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using Bombe;
using UnityEngine;

public class CleanupDeadParticleSystem : Disposable, IEndLoopSystem, ISystem
{
	protected List<CleanupDeadParticleTimer> _particles;
	protected List<GameObject>			_gameObjects;
	protected List<GameObject>			_destructQueue;

	public CleanupDeadParticleSystem()
	{
		_destructQueue = new List<GameObject>();
		_gameObjects = new List<GameObject>();
		_particles = new List<CleanupDeadParticleSystem.CleanupDeadParticleTimer>();
	}

	public void Initialize(SystemManager manager)
	{
		
	}

	public void AddParticleSystem(ParticleSystem[] systems)
	{
		for(int i = 0; i < systems.Length; i++)
		{
			AddParticleSystem(systems[i]);
		}
	}

	public void AddParticleSystem(ParticleSystem system)
	{
		var timer = system.gameObject.AddComponent<CleanupDeadParticleSystem.CleanupDeadParticleTimer>();
		_particles.Add(timer);
	}

	public void AddGameObject(GameObject obj)
	{
		_gameObjects.Add(obj);
	}

	public void Step()
	{
		int i = _particles.Count;
		while(i-- > 0)
		{
			CleanupDeadParticleTimer pts = _particles[i];
			// A destroyed timer compares equal to null in Unity. It is removed and the scan stops
			// there, so lower indices are checked on the next step.
			if(pts == null)
			{
				_particles.RemoveAt(i);
				break;
			}
			if(pts.duration < 0)
			{
				_destructQueue.Add(pts.gameObject);
				_particles.RemoveAt(i);
			}
		}

		i = _gameObjects.Count;
		while(i-- > 0) 
		{
			GameObject obj = _gameObjects[i];
			if(obj == null)
			{
				_gameObjects.RemoveAt(i);
			}
			else if(obj.transform.childCount == 0 && obj.GetComponents<Component>().Length <= 1)
			{
				_destructQueue.Add(obj);
				_gameObjects.RemoveAt(i);
			}
		}
	}

	public void OnEndOfLoop() 
	{
		int i = _destructQueue.Count;
		while(i-- > 0)
		{
			GameObject.Destroy(_destructQueue[i]);
		}
		_destructQueue.Clear();
	}

	public void Dispose()
	{
		_gameObjects.Clear();
		_particles.Clear();
		_destructQueue.Clear();
	}

	public class CleanupDeadParticleTimer : MonoBehaviour
	{
		[NonSerialized]
		public float duration;

		[NonSerialized]
		public ParticleSystem ps;

		/// <summary>
		/// The duration is copied from the ParticleSystem when the component is created. It counts
		/// down by Time.deltaTime, separate from the game clock.
		/// </summary>
		void Awake()
		{
			ps = GetComponent<ParticleSystem>();
			duration = ps.duration;
		}

		void Update()
		{
			duration -= Time.deltaTime;
		}
	}
}
