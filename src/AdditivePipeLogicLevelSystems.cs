/*
 * Level systems for the persistent pipe-mode object. It registers the voice clips and the game
 * clock, end-of-game timer, voice control and session tracking systems, then starts a session
 * whose name and rating rules depend on dojo mode. AdditiveLoadPipes reads this component's
 * systems and sounds to record swipes, wins and losses and to play the dojo exit line.
 */
using UnityEngine;

public class AdditivePipeLogicLevelSystems : LevelSystems {

	protected SceneCommunicator _sceneMessenger;

	protected override void Awake(){
		_sceneMessenger = FindObjectOfType<SceneCommunicator>();

		base.Awake();
		
	}

	protected override void SetupSounds() {
		base.SetupSounds();

		// Single voice channel. The clips below are registered by id, including dojo_exit_level
		// and dojo_exit_level_fail, which AdditiveLoadPipes plays at the end of a dojo run.
		sounds.CreateChannel("vo", 1, true);

		sounds.LoadLocalized("Level1-3Gameplay/Level1-3Gameplay_634","gameplay_intro").SetPriority(0);
		sounds.LoadLocalized("Level1-3Gameplay/Level1-3Gameplay_635_alt","gameplay_inactiverotate1").SetPriority(0);
		sounds.LoadLocalized("Level1-3Gameplay/Level1-3Gameplay_636_alt","gameplay_pipeconnected").SetPriority(0);
		sounds.LoadLocalized("Level1-3Gameplay/Level1-3Gameplay_637_alt","gameplay_pipeconnected2").SetPriority(0);
		sounds.LoadLocalized("Level1-3Gameplay/Level1-3Gameplay_638","gameplay_inactiverotate2").SetPriority(0);
		sounds.LoadLocalized("Level1-3Gameplay/Level1-3Gameplay_639","gameplay_puzzleout1").SetPriority(0);
		sounds.LoadLocalized("Level1-3Gameplay/PipePUGameplay_10","gameplay_puzzleout2").SetPriority(0);
		sounds.LoadLocalized("Level1-3Gameplay/Level1-3Gameplay_641","gameplay_puzzleout3").SetPriority(0);
		sounds.LoadLocalized("Level1-3Gameplay/Level1-3Gameplay_642","gameplay_puzzlein1").SetPriority(0);
		sounds.LoadLocalized("Level1-3Gameplay/Level1-3Gameplay_644","gameplay_puzzlein2").SetPriority(0);
		sounds.LoadLocalized("Level1-3Gameplay/Level1-3Gameplay_645_alt","gameplay_failpipe1").SetPriority(0);
		sounds.LoadLocalized("Level1-3Gameplay/Level1-3Gameplay_646","gameplay_failpipe2").SetPriority(0);
		sounds.LoadLocalized("Level1-3Gameplay/Level1-3Gameplay_647_alt","gameplay_failvalve").SetPriority(0);
		sounds.LoadLocalized("Level1-3Gameplay/PipePUGameplay_21","gameplay_success").SetPriority(0);
        // The only clip here registered with priority 10; all the others use 0.
        sounds.LoadLocalized("Level1-3Gameplay/Level1-3Gameplay_649","gameplay_humorous").SetPriority(10);
		sounds.LoadLocalized("Level1-3Gameplay/Level1-3Gameplay_650","gameplay_fail1").SetPriority(0);
		sounds.LoadLocalized("Level1-3Gameplay/Level1-3Gameplay_651","gameplay_fail2").SetPriority(0);
		sounds.LoadLocalized("Level1-3Gameplay/Level1-3Gameplay_652","gameplay_fail3").SetPriority(0);
		sounds.LoadLocalized("Level1-3Gameplay/Level1-3Gameplay_653","exit_level").SetPriority(0);

		sounds.LoadLocalized("Level1-3Tutorial/PipePUTutorial_15","dojo_intro").SetPriority(0);
        sounds.LoadLocalized("Level1-3Gameplay/PipePUGameplay_26","dojo_end_approaching").SetPriority(0);
        sounds.LoadLocalized("Level1-3Gameplay/PipePUGameplay_27","dojo_exit_level").SetPriority(0);
        sounds.LoadLocalized("Level1-3Gameplay/PipePUGameplay_29_DUPL","dojo_exit_level_fail").SetPriority(0);
    }

	protected override void AddSystems() {
		systems.Add<GameClockSystem>();
		systems.Add<EndTimedGameSystem> ();
		systems.Add<PipeVOControlSystem>();
        systems.Add<SessionTrackingSystem>();
        // The clock is added but left disabled.
        systems.Get<GameClockSystem>().enabled=false;
	}

	protected override void AfterSystemsInitialized() {
		var sessionSystem = systems.Get<SessionTrackingSystem>();
		// Adventure runs hide the timer and rate the session on play count, waves and fewer than
		// one incorrect guess. Dojo runs only start the DojoPipe session.
		if (!GlobalSystems.Get<DojoSystem>().isDojo._){
			systems.Get<EndTimedGameSystem>().HideTimer();
			sessionSystem.StartSession("Level1-3");
			sessionSystem.AddRatingCriteria(new PlayCountAtLeast(1));
			sessionSystem.AddRatingCriteria(new WaveAtLeast(1));

			sessionSystem.AddRatingCriteria(new IncorrectGuessesLessThan(1));

		}
		else{
			sessionSystem.StartSession("DojoPipe");
		}

		// Set after StartSession, on whichever session was just started.
		sessionSystem.session.characterPlayedAs = "raph";

		base.AfterSystemsInitialized();
	}

}
