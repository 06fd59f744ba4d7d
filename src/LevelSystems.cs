using Bombe;
using LANNEVAN.Sound;
using UnityEngine;

/// <summary>
/// A level's (or a menu's) systems, on the Main Camera beside its SndMan. Awake sets up the sounds,
/// adds the systems, initializes them in the order added, adds the waves and then lets the
/// subclass finish; every fixed step while enabled steps the systems, and destroying the
/// component disposes them.
/// </summary>
public class LevelSystems : Disposer
{
	public SndMan sounds;
	public CharacterUIRecord characterUI;
	public bool recordMode;

	public SystemManager systems { get; protected set; }
	public Signal allComplete { get; protected set; }

	/// <summary>
	/// The analytics name of the level; subclasses set it before base.Awake.
	/// </summary>
	protected string _levelTrackingName;

	protected virtual void Awake()
	{
		if (sounds == null)
		{
			sounds = GetComponent<SndMan>();
		}
		if (sounds == null)
		{
			sounds = gameObject.AddComponent<SndMan>();
		}
		allComplete = new Signal();

		if (_levelTrackingName != null)
		{
			OmnitureRequest.TrackState("Level_Play_" + _levelTrackingName, new string[]{"siteSection", IsDojo() ? "Dojo" : "Adventure"});
		}

		// Sounds and systems are both in place before Initialize, since SoundSystem copies this
		// component's sounds and other systems grab their channels while initializing.
		SetupSounds();
		systems = new SystemManager();
		AddSystems();
		systems.Initialize();
		AddWaves();
		AfterSystemsInitialized();
	}

	protected virtual void SetupSounds()
	{
	}

	protected virtual void AddSystems()
	{
	}

	/// <summary>
	/// Runs once the systems are initialized, so the wave list exists.
	/// </summary>
	protected virtual void AddWaves()
	{
	}

	protected virtual void AfterSystemsInitialized()
	{
	}

	/// <summary>
	/// One step of the systems per physics step, on the fixed step; the game clock applies the
	/// global time scale itself.
	/// </summary>
	protected virtual void FixedUpdate()
	{
		if (systems == null)
		{
			return;
		}
		systems.stepDeltaTime = Time.fixedDeltaTime;
		systems.Step();
	}

	public override void OnDestroy()
	{
		if (systems != null)
		{
			systems.Dispose();
		}
		if (_levelTrackingName != null)
		{
			OmnitureRequest.TrackState("Level_Complete_" + _levelTrackingName, new string[]{"siteSection", IsDojo() ? "Dojo" : "Adventure"});
		}
		base.OnDestroy();
	}

	private bool IsDojo()
	{
		DojoSystem dojo = GlobalSystems.Get<DojoSystem>(false);
		return dojo != null && dojo.isDojo._;
	}
}
