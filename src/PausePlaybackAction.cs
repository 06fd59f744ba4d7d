/*
 * Playback action that either pauses or resumes a set of game systems. The pause flag chooses the
 * direction, and each other flag opts one system into that change. The resume branch undoes each
 * step of the pause branch, so a pause and a later resume should use the same flags. With the
 * defaults, only tutorial playback and physics are affected.
 */
using UnityEngine;
using Bombe;

public class PausePlaybackAction : PlaybackAction {
    public bool inputRecording = false;
    public bool inputPlayback = false;
    public bool userInput = false;
    public bool playbackHand = false;
    public bool pause = true;
    public bool tutorial = true;
    public bool physics = true;


    /// <summary>
    /// The tutorial playback and physics systems are fetched without a Has check, so the manager
    /// must contain them whenever those flags are set. Every other system is skipped if absent.
    /// </summary>
    public override void Execute(SystemManager manager) {
        if(pause) {
            if (tutorial)
            {
                manager.Get<TutorialPlaybackSystem>().Pause();
            }

            if(physics) {
                // Eases the physics time scale down to 0 over 0.3 s instead of stopping it at
                // once.
                manager.Get<SimulatePhysicsSystem>().timeScale.AnimateTo(0, 0.3f, Ease.QuadIn);
                // Incoming hazards stop with the physics beside them.
                if (manager.Has<ProcessIncomingHazardSystem>()) manager.Get<ProcessIncomingHazardSystem>().enabled = false;
            }

            // Disabling playback stops recorded input from being replayed during the pause.
            if (inputPlayback && manager.Has<PlaybackInputSystem>())
            {
                manager.Get<PlaybackInputSystem>().enabled = false;
            }

            if (inputRecording && manager.Has<RecordInputSystem>())
            {
                manager.Get<RecordInputSystem>().enabled = false;
            }

            if (playbackHand && manager.Has<TutorialHandSystem>())
            {
                manager.Get<TutorialHandSystem>().m_drawHand = false;
            }

            if (userInput && manager.Has<MouseInputSystem>())
            {
                manager.Get<MouseInputSystem>().enabled = false;
            }

        } else {
            if(tutorial)
            {
                manager.Get<TutorialPlaybackSystem>().Resume();
            }

            if(physics) {
                // Resuming is faster than pausing: the time scale returns to 1 over 0.1 s, again
                // with QuadIn easing.
                manager.Get<SimulatePhysicsSystem>().timeScale.AnimateTo(1, 0.1f, Ease.QuadIn);
                if (manager.Has<ProcessIncomingHazardSystem>()) manager.Get<ProcessIncomingHazardSystem>().enabled = true;
            }

            if (inputPlayback && manager.Has<PlaybackInputSystem>())
            {
                manager.Get<PlaybackInputSystem>().enabled = true;
            }

            if (inputRecording && manager.Has<RecordInputSystem>())
            {
                manager.Get<RecordInputSystem>().enabled = true;
            }

            if (playbackHand && manager.Has<TutorialHandSystem>())
            {
                // Re-enables drawing of the tutorial hand that the pause branch hid.
                manager.Get<TutorialHandSystem>().m_drawHand = true;
            }

            if (userInput && manager.Has<MouseInputSystem>())
            {
                manager.Get<MouseInputSystem>().enabled = true;
            }
        }
        
    }
}
