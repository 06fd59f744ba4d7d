/*
 * After each saucer wave spawns, waits until the startup sound, when that system exists, reports
 * complete, then runs a script that plays a random "newWave" clip from the second wave on, waits
 * half a second, disables mouse input and asks the board generator for the next board. The pending
 * flag survives across frames, so a wave spawned during the startup sound still gets its intro.
 */
using UnityEngine;
using Bombe;

public class PlaySaucerIntroVOSystem : Disposable, IStepSystem, ISystem
{
	protected GenerateSaucerSystem _saucerGenerator;
	protected ScriptRunner _script;
	protected SystemManager _manager;
	protected bool _playIntro;
	protected LANNEVAN.Sound.Sound _intro;
	protected PlayStartupSoundSystem _startupSound;
	
	public PlaySaucerIntroVOSystem()
	{
	}
	
	public void Initialize(SystemManager manager)
	{
		_manager = manager;
		_saucerGenerator = manager.Get<GenerateSaucerSystem>();
		_script = new ScriptRunner();
		_startupSound = manager.Get<PlayStartupSoundSystem>(false);
	}
	
	public void Step()
	{
		if (_saucerGenerator.generatedNew)
		{
			_playIntro = true;
		}
		
		if (_playIntro)
		{
			if (_startupSound == null || _startupSound.complete)
			{
				_playIntro = false;
				
				Sequence introRoutine = new Sequence();
				// currentWave is incremented at spawn, so the first wave reads 1 and skips the
				// clip.
				if (_manager.Get<GenerateSaucerSystem>().currentWave > 1)
				{
					introRoutine.Add(new PlaySndMan(_manager.Get<SoundSystem>().manager.GetRandomFromGroup("newWave")));
				}
				
				introRoutine.Add(new Delay(0.5f));
				
				introRoutine.Add(
					new CallFunction(() =>
					{
				
						_manager.Get<MouseInputSystem>().enabled = false;
						_manager.Get<BoardGeneratorSystem>().GenerateNext();
					})
				    );
				
				_script.Run(introRoutine);
			}
		}
		
		if (_script.running) _script.Update(_manager.stepDeltaTime);
	}
	
	#region Disposable implementation
	public void Dispose ()
	{
		_manager = null;
		_saucerGenerator = null;
		_startupSound = null;
	}
	#endregion
}
