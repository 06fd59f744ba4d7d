/*
 * The static constructor creates a GameObject that persists across scene loads and carries this
 * component. It also builds the shared SystemManager, so the first use of the class sets
 * everything up. Update steps every system with unscaled delta time, and focus events feed
 * FocusSystem.
 */
using UnityEngine;
using Bombe;

public class GlobalSystems : MonoBehaviour
{
	public static GlobalSystems instance { get; private set; }
	static SystemManager _systems;

	static GlobalSystems()
	{
		var go = new GameObject("GlobalSystems");
		instance = go.AddComponent<GlobalSystems>();
		DontDestroyOnLoad(go);
		// TimeSystem comes before PauseSystem and FocusSystem before GlobalSoundSystem, and those
		// two look them up in Initialize.
		_systems = new SystemManager().Add<DojoSystem>().Add<FocusSystem>().Add<TimeSystem>().Add<PauseSystem>().Add<GlobalSoundSystem>().Add<SessionSystem>().Add<AchievementSystem>().Add<ScreenCapSystem>().Initialize();
	}

	public static A Get<A>(bool required = true) where A : ISystem
	{
		return _systems.Get<A>(required);
	}

	void OnApplicationFocus(bool isFocused)
	{
		_systems.Get<FocusSystem>(true).hasFocus._ = isFocused;
	}

	void Update()
	{
		// Unscaled time keeps systems stepping while PauseSystem holds timeScale at zero.
		_systems.stepDeltaTime = Time.unscaledDeltaTime;
		_systems.Step();
	}
}
