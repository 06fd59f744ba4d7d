/*
 * Ends the game once the saucer generator reports gameComplete: it closes the tracking session if
 * one exists, plays the exit sound, then requests a blurred screen capture whose completion loads
 * the results scene. The script advances by the manager's step time while it runs, and Dispose
 * releases the completion connection if one was made.
 */
using UnityEngine;
using Bombe;

public class HackingGameEndSystem : Disposable, IStepSystem, ISystem
{
	protected GenerateSaucerSystem _saucerGenerator;
	protected ScriptRunner _script = new ScriptRunner();
	protected SystemManager _manager;
	protected SoundSystem _sound;
	protected Disposable _screenCapHandle = null;
	protected bool _ended;
	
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
		// _ended starts the exit once, as gameComplete stays true after its script ends.
		if (_saucerGenerator.gameComplete && !_ended)
		{
			_ended = true;
			SessionTrackingSystem track = _manager.Get<SessionTrackingSystem>(false);
			if (track != null) track.EndSession();

			// The capture is requested only after the exit sound entry of the sequence has run.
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
						// Only the capture's completion goes to the results scene.
						screenCap.CaptureBlurred(6, 1);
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
