/*
 * Runs the stash screen's opening from a per-frame step: on frame 1 it checks whether the scene
 * has been played before, then plays either a scripted tutorial or just the intro voice. The
 * tutorial is one timed Bombe sequence. It dims all controls through StashPages.LayoutTutorial,
 * then, section by section, un-dims one control group, enables playback input and the tutorial
 * hand while demonstrating that group with real StashPages calls, and dims it again. It needs a
 * "Canvas" object holding StashPages and a TutorialRaycastBlocker, and turning the blocker off at
 * the end hands control to the player.
 */
using UnityEngine;
using LANNEVAN.Sound;

public class StashSceneSystem : Bombe.Disposable, IStepSystem, ISystem
{
	public SndMan sounds;
	private bool _isTutorial = true;
	private StashPages _stashPages;
	private SystemManager _manager;

	public void Initialize(SystemManager manager)
	{
		sounds = Camera.main.GetComponent<SndMan>();
		_manager = manager;
		// Playback input is switched off at once and is enabled only in the windows where the
		// tutorial demonstrates a control.
		_manager.Get<PlaybackInputSystem>().enabled = false;
		_stashPages = GameObject.Find("Canvas").transform.FindChild("StashPages").GetComponent<StashPages>();
	}

	public void Step()
	{
		// Escape returns to mode select on any frame, including during the tutorial.
		if(Input.GetKeyDown(KeyCode.Escape)) 
		{
			Preloader.Goto("ModeSelectScene");
		}

		// Checking frameNum == 1 makes this a one-time setup; later frames only check Escape.
		if(_manager.frameNum == 1)
		{
			// A play count of zero for this scene means a first visit, so the tutorial runs.
			_isTutorial = GlobalSystems.Get<SessionSystem>().PlayCount("StashScene") == 0;

			if(_isTutorial)
			{
				_stashPages.LayoutTutorial(true);

				// The script lives on the main camera and removes itself when done.
				var s = Camera.main.gameObject.AddComponent<Bombe.Script>().UseFixedUpdate(true).DestroyOnComplete(true);
	
				s.Run(new Bombe.Sequence(

					new Bombe.PlaySndMan(sounds.GetSound("tutorial_intro1")),
					new Bombe.Delay(0.25f),
					new Bombe.PlaySndMan(sounds.GetSound("tutorial_intro2")),
					new Bombe.Delay(0.25f),

					new Bombe.Parallel(
						new Bombe.PlaySndMan(sounds.GetSound("tutorial_instruction1")),
						
						new Bombe.Sequence(
							new Bombe.CallFunction(()=> {
								// Each Parallel runs a demo sequence alongside its voice line;
								// here input playback runs for 2.5 s, then it and the hand are
								// turned off.
								_manager.Get<PlaybackInputSystem>().enabled = true;
							}),
							new Bombe.Delay(2.5f),
							new Bombe.CallFunction(()=> {
								_manager.Get<PlaybackInputSystem>().enabled = false;
								_manager.Get<CanvasTutorialHandSystem>().enabled = false;
							})
						)), 

					new Bombe.Delay(1f),

					new Bombe.Parallel(
						new Bombe.PlaySndMan(sounds.GetSound("tutorial_instruction2")),
						
						new Bombe.Sequence(
							new Bombe.CallFunction(()=> {
								// The arrows are un-dimmed and paged forward five times, about 0.5
								// to 0.6 s apart, then dimmed again below.
								_stashPages.LayoutTutorial(false, 1);
								_manager.Get<PlaybackInputSystem>().enabled = true;
								_manager.Get<CanvasTutorialHandSystem>().enabled = true;
							}),
							new Bombe.Delay(.75f),
							new Bombe.CallFunction(()=> {
								_stashPages.NextPage();
							}),
							new Bombe.Delay(.5f),
							new Bombe.CallFunction(()=> {
								_stashPages.NextPage();
							}),
							new Bombe.Delay(.5f),
							new Bombe.CallFunction(()=> {
								_stashPages.NextPage();
							}),
							new Bombe.Delay(.5f),
							new Bombe.CallFunction(()=> {
								_stashPages.NextPage();
							}),
							new Bombe.Delay(.6f),
							new Bombe.CallFunction(()=> {
								_stashPages.NextPage();
							}),
							new Bombe.Delay(1f),
							new Bombe.CallFunction(()=> {
								_stashPages.LayoutTutorial(true, 1);
								_manager.Get<PlaybackInputSystem>().enabled = false;
								_manager.Get<CanvasTutorialHandSystem>().enabled = false;
							}))), 

					new Bombe.Delay(0.025f),

					new Bombe.Parallel(
						new Bombe.PlaySndMan(sounds.GetSound("tutorial_instruction3")),
						
						new Bombe.Sequence(
							new Bombe.Delay(3f),
							new Bombe.CallFunction(()=> {
								// After 3 s the tabs are un-dimmed and pressed in turn, powerup
								// and then achievement.
								_stashPages.LayoutTutorial(false, 2);
								_manager.Get<PlaybackInputSystem>().enabled = true;
								_manager.Get<CanvasTutorialHandSystem>().enabled = true;
							}),
							new Bombe.Delay(1f),
							new Bombe.CallFunction(()=> {
								_stashPages.PowerupTabPressed();
							}),
							new Bombe.Delay(1.5f),
							new Bombe.CallFunction(()=> {
								_stashPages.AchievementTabPressed();
							}),
							new Bombe.Delay(.75f),
							new Bombe.CallFunction(()=> {
								_stashPages.LayoutTutorial(true, 2);
								_manager.Get<PlaybackInputSystem>().enabled = false;
								_manager.Get<CanvasTutorialHandSystem>().enabled = false;
							}))),

					new Bombe.Delay(1f),

					new Bombe.Parallel(
						new Bombe.PlaySndMan(sounds.GetSound("tutorial_instruction4")),
						
						new Bombe.Sequence(
							new Bombe.Delay(.25f),
							new Bombe.CallFunction(()=> {
								// The back button is highlighted for 1.75 s while the last
								// instruction plays.
								_stashPages.LayoutTutorial(false, 3);
								_manager.Get<PlaybackInputSystem>().enabled = true;
								_manager.Get<CanvasTutorialHandSystem>().enabled = true;
							}),
							new Bombe.Delay(1.75f),
							new Bombe.CallFunction(()=> {
								_stashPages.LayoutTutorial(true, 3);
								_manager.Get<PlaybackInputSystem>().enabled = false;
								_manager.Get<CanvasTutorialHandSystem>().enabled = false;
							}))),

					new Bombe.Delay(0.25f),

					new Bombe.CallFunction(()=> {
						// Returns to the first page before the closing intro.
						_stashPages.PowerupTabPressed();
					}),

					new Bombe.Delay(0.3f),

					new Bombe.Parallel(
						new Bombe.PlaySndMan(sounds.GetSound("intro")),
				
						new Bombe.CallFunction(()=> {
							// Restores every control, ends the tracking session started by
							// StashScene, and removes the raycast blocker so the player can
							// interact.
							_stashPages.LayoutTutorial(false);
							_manager.Get<SessionTrackingSystem>().EndSession();

							GameObject.Find("Canvas").transform.FindChild("TutorialRaycastBlocker").gameObject.SetActive(false);

						}))));
			}
			else
			{
				var s = Camera.main.gameObject.AddComponent<Bombe.Script>().UseFixedUpdate(true).DestroyOnComplete(true);

				s.Run(new Bombe.Sequence(
					new Bombe.CallFunction(()=> {
						// On later visits the blocker is removed first, then the intro voice
						// plays.
						GameObject.Find("Canvas").transform.FindChild("TutorialRaycastBlocker").gameObject.SetActive(false);
					}),
					new Bombe.PlaySndMan(sounds.GetSound("intro"))));

			}
		}
	}

	public void Dispose()
	{}
}
