using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine stand-in is static, and the game's GlobalSystems create themselves once a process: the in-process tests
/// share one engine, reset once on a fresh data folder.
/// </summary>
public static class GameFixture
{
	static readonly object _lock = new object();
	static string _dataDir;

	public static string DataDir
	{
		get
		{
			Start();
			return _dataDir;
		}
	}

	/// <summary>The first time a process: resets the engine on a fresh data folder and makes the game's global systems.</summary>
	public static void Start()
	{
		lock (_lock)
		{
			if (_dataDir == null)
			{
				_dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
				Engine.Reset(_dataDir, _dataDir);
				GC.KeepAlive(GlobalSystems.instance);
			}
		}
	}

	/// <summary>Resets the engine on the tests' data folder (the game's global systems, made once, stay).</summary>
	public static void ResetEngine()
	{
		Engine.Reset(DataDir, DataDir);
	}
}
