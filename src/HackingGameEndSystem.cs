using UnityEngine;
using Bombe;

/// <summary>
/// Normal ending: it fires once the saucer generator reports that all waves are complete.
/// </summary>
public class HackingGameEndSystem : Disposable, IStepSystem, ISystem
{
	protected GenerateSaucerSystem _saucerGenerator;
	protected ScriptRunner _script = new ScriptRunner();
	protected SystemManager _manager;
	protected SoundSystem _sound;
	protected Disposable _screenCapHandle = null;
	
	public HackingGameEndSystem ()
	{
	}
	
	public void Initialize(SystemManager manager)
	{
		_saucerGenerator = manager.Get<GenerateSaucerSystem>();
		_sound = manager.Get<SoundSystem>();
		_manager = manager;
	}
	
	public void Step ()
	{
		// Guarded by !running so the exit sequence is started only once.
		if (_saucerGenerator.gameComplete && !_script.running)
		{
			SessionTrackingSystem track = _manager.Get<SessionTrackingSystem>(false);
			if (track != null) track.EndSession();

			_script.Run(
				new Sequence(
					new PlaySndMan(_sound.manager.GetSound("exit_level")),
					new CallFunction(() =>
					{
						ScreenCapSystem screenCap = GlobalSystems.Get<ScreenCapSystem>();
						_screenCapHandle = screenCap.completed.Connect(() =>
						{
							Debug.Log ("Screen cap done!");
							Preloader.Goto("ResultsScene");
						}).Once();
						screenCap.CaptureBlurred(6, 1);
						Preloader.Goto("ResultsScene");
					})
				)
			);
		}
		
		if (_script.running) _script.Update(_manager.stepDeltaTime);
	}

	public void Dispose ()
	{
		if (_screenCapHandle != null) _screenCapHandle.Dispose();
		_saucerGenerator = null;
	}
}
