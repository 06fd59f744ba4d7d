using System;
using System.Collections.Generic;
using Bombe;

/// <summary>
/// Holds a level's (or the game's) systems in the order they were added. Initialize and Step call
/// them in that order, so a system can rely on the ones added before it.
/// </summary>
public class SystemManager : Disposable
{
	private List<ISystem> _systems = new List<ISystem>();
	private bool _initialized;

	/// <summary>
	/// The time one Step stands for; the owner sets it before each Step.
	/// </summary>
	public float stepDeltaTime { get; set; }

	/// <summary>
	/// Counts the Step calls, so the first Step sees 1.
	/// </summary>
	public int frameNum { get; private set; }

	/// <summary>
	/// Creates the system at once, so Get finds it before Initialize.
	/// </summary>
	public SystemManager Add<T>() where T : ISystem, new()
	{
		return Add(new T());
	}

	public SystemManager Add(ISystem system)
	{
		_systems.Add(system);
		return this;
	}

	/// <summary>
	/// A system already initialized is disposed as it is removed.
	/// </summary>
	public SystemManager Remove<T>() where T : ISystem
	{
		for (int i = 0; i < _systems.Count; i++)
		{
			if (_systems[i] is T)
			{
				ISystem system = _systems[i];
				_systems.RemoveAt(i);
				if (_initialized)
				{
					system.Dispose();
				}
				break;
			}
		}
		return this;
	}

	/// <summary>
	/// The first system added that is a T, or null. A required system that is missing throws.
	/// </summary>
	public T Get<T>(bool required = false) where T : ISystem
	{
		for (int i = 0; i < _systems.Count; i++)
		{
			if (_systems[i] is T)
			{
				return (T)_systems[i];
			}
		}
		if (required)
		{
			throw new InvalidOperationException("SystemManager: required system " + typeof(T).Name + " was not added.");
		}
		return default(T);
	}

	public bool Has<T>() where T : ISystem
	{
		return Get<T>(false) != null;
	}

	public SystemManager Initialize()
	{
		for (int i = 0; i < _systems.Count; i++)
		{
			_systems[i].Initialize(this);
		}
		_initialized = true;
		return this;
	}

	/// <summary>
	/// Steps every system in the order added, then ends the loop for the IEndLoopSystems, so
	/// per-step results stay readable by every system during the step.
	/// </summary>
	public void Step()
	{
		frameNum++;
		for (int i = 0; i < _systems.Count; i++)
		{
			_systems[i].Step();
		}
		for (int i = 0; i < _systems.Count; i++)
		{
			IEndLoopSystem endLoop = _systems[i] as IEndLoopSystem;
			if (endLoop != null)
			{
				endLoop.OnEndOfLoop();
			}
		}
	}

	/// <summary>
	/// Disposes the systems, the last added first.
	/// </summary>
	public void Dispose()
	{
		for (int i = _systems.Count - 1; i >= 0; i--)
		{
			_systems[i].Dispose();
		}
		_systems.Clear();
		_initialized = false;
	}
}
