/*
 * Drives a scripted pizza launcher tutorial. Initialize turns off mouse input, playback input,
 * spawning and the game clock. At frame 60, Step starts a timed voice script that demonstrates
 * with playback input, spawns footbots, pauses them and then gives control to mouse input. Once
 * the physics item list empties, the outro plays and the spawn system's StartGame begins the real
 * game.
 */
using UnityEngine;
using Bombe;
using LANNEVAN.Sound;

public class PizzaLauncherTutorial : Disposable, IStepSystem, ISystem
{
	private SystemManager _manager;

	public SndMan sounds;

	bool _demonstrate = false;

	public PizzaLauncherTutorial()
	{
	}

	public void Initialize(SystemManager manager)
	{
		_manager = manager;
		sounds = Camera.main.GetComponent<SndMan>();

		// These systems stay off until the script turns them on, so nothing spawns or reacts
		// before the voice-over reaches that point.
		_manager.Get<MouseInputSystem>().enabled = false;
		_manager.Get<PlaybackInputSystem>().enabled = false;

		_manager.Get<PizzaLauncherSpawnSystem>().enabled = false;

		_manager.Get<GameClockSystem>().enabled = false;
	}
	
	public void Step()
	{
		// Runs once, because frameNum equals 60 on only a single step.
		if (_manager.frameNum == 60)
		{
			Script script = Camera.main.gameObject.AddComponent<Script>().UseFixedUpdate().DestroyOnComplete();

			script.Run(new Sequence(new PlaySndMan(sounds.GetSound("tutorial_intro")), 
			                 new Delay(0.5f), 
									new CallFunction(() => {
				_manager.Get<PlaybackInputSystem>().enabled = true;

										sounds.Play("tutorial_slidefinger");
									}),
									new Delay(3f),
			                 new CallFunction(() => {
									// Spawns a footbot at a fixed position for the playback
									// demonstration.
									_manager.Get<PizzaLauncherSpawnSystem>().SpawnFootbotCustom(new Vector3(3f, 8.4f, 0f));
			})
									,new Delay(2f),
				new CallFunction(() => {
					sounds.Play("tutorial_tapfire");
				}),
				new Delay(2f),
				new CallFunction(() => {
					_manager.Get<TutorialHandSystem>().m_drawHand  = false;

					_manager.Get<PizzaLauncherSpawnSystem>().speedMultiplier = 1.5f;
					_manager.Get<PizzaLauncherSpawnSystem>().SpawnFootbotCustom(new Vector3(4.4f, 7.4f, 0f));
					_manager.Get<PizzaLauncherSpawnSystem>().SpawnFootbotCustom(new Vector3(4f, 10.4f, 0f));

				})
									,new Delay(1.5f),
				new CallFunction(() => {
					
					// Freezes the faster pair so the player gets stationary targets, and restores
					// the speed for later spawns.
					_manager.Get<PizzaLauncherSpawnSystem>().pauseMovement = true;
					_manager.Get<PizzaLauncherSpawnSystem>().speedMultiplier = 1f;
				})
				, 
				new CallFunction(() => {
					// Switches from recorded playback to live mouse input, and _demonstrate lets
					// the check below watch for the player clearing the targets.
					_manager.Get<PlaybackInputSystem>().enabled = false;
										_manager.Get<MouseInputSystem>().enabled = true;

					_demonstrate = true;
					
				})
									,new PlaySndMan(sounds.GetSound("tutorial_youtryit"))
									,new Delay(0.5f)
									,new PlaySndMan(sounds.GetSound("tutorial_hint"))
									,new Delay(0.5f)
									,new PlaySndMan(sounds.GetSound("tutorial_hint2"))
									));
		}

		// Checked every step; clearing _demonstrate makes the outro and StartGame run only once.
		if (_demonstrate && _manager.Get<SimulatePhysicsSystem>().items.Count == 0)
		{
			_demonstrate = false;

			Script script = Camera.main.gameObject.AddComponent<Script>().UseFixedUpdate().DestroyOnComplete();
			
			script.Run(new Sequence(new PlaySndMan(sounds.GetSound("tutorial_outro")), 
				new CallFunction(() => {
					_manager.Get<PizzaLauncherSpawnSystem>().StartGame();
				})
			                        ));
		}
	}

	public void Dispose()
	{
	}
}
