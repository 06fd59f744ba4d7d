/*
 * Plays a sound by ID at the given volume and, when lockPlayback is set, pauses tutorial playback
 * until the sound's completion flag changes, then resumes it.
 */
using UnityEngine;

public class PlaySoundAction : PlaybackAction
{
    protected TutorialPlaybackSystem _tutorial;
    protected LANNEVAN.Sound.Playback      _playback;
    protected Bombe.Disposable       _playbackCompleted;

    public string soundID;
    public float volume = 1;
    public bool lockPlayback = true;

    public override void Execute(SystemManager manager)
    {
        var sndMan  = manager.Get<SoundSystem>(true).manager;
        _playback   = sndMan.Play(soundID, volume);
        
        if(lockPlayback)
        {
            _tutorial = manager.Get<TutorialPlaybackSystem>(true);
            // The pause happens only while completion is still pending, because the resume is
            // driven solely by a change of that flag.
            if(!_playback.complete._)
            {
                _tutorial.Pause();
                _playbackCompleted = _playback.complete.changed.Connect(PlaybackCompleted, false);
            }
        }
    }

    protected void PlaybackCompleted(bool isComplete, bool wasComplete)
    {
        // Disconnecting first keeps this handler from running again for the same playback.
        _playbackCompleted.Dispose();
        _tutorial.Resume();
        _playback = null;
        _tutorial = null;
    }
}
