/*
 * Wraps one AudioSource as a playback: the constructor sets clip, loop, volume and slow-motion
 * pitch and starts it, then the owning channel drives Update each frame. Game pause is mirrored
 * into the playback's own paused value, and finishing or Dispose sets complete, which the channel
 * watches to take the source back.
 */
using UnityEngine;
using LANNEVAN.Util;
using Bombe;
namespace LANNEVAN.Sound {
    public class NormalPlayback : Disposable, Playback {
        protected bool _disposed;
        protected bool _looping;

        internal AudioSource source;
        private bool _wasPaused;
        private SignalConnection _pauseMonitor;
        
        public NormalPlayback (AudioSource source, Sound sound, float volume, bool looping) {
            _looping            = looping;
            this.source         = source;
            this.source.clip    = sound.clip;
            this.source.loop    = looping;
            this.source.volume  = volume;
            this.source.enabled = true;
            this.sound          = sound;
            this.volume         = new AnimatedFloat(volume, OnVolumeChange);
            paused              = new Value<bool>(false, OnPauseChange);
            complete            = new Value<bool>(false);
            
            // Apply pitch/tempo effect if game is running in slow-mo
            this.source.pitch   = SndMan.playbackSpeed;
            
            // Without a registered PauseSystem the playback simply ignores game pause.
            var pauseMan = GlobalSystems.Get<PauseSystem>();
            if (pauseMan != null) {
                _pauseMonitor = pauseMan.isPaused.changed.Connect(OnGamePaused);
            }
            
            source.Play();
        }
    
        public Sound            sound       { get; private set; }
        public AnimatedFloat    volume      { get; private set; }
        public Value<bool>      paused      { get; private set; }
        public Value<bool>      complete    { get; private set; }


        protected void OnGamePaused (bool isGamePaused, bool from) {
            if (isGamePaused) {
                // Remember the pause state the caller chose so unpausing the game restores it
                // rather than forcing play; e.g. a playback paused by hand stays paused after the
                // game resumes.
                _wasPaused = paused._;
                paused._ = true;
            }
            else {
                paused._ = _wasPaused;
            }
        }
        
        public Playback DontPauseOnGamePause () {
            // Cutting the pause connection leaves paused under caller control only; returns this
            // for chaining.
            if (_pauseMonitor != null) _pauseMonitor.Dispose();
            return this;
        }


        protected void OnPauseChange (bool pause, bool from) {
            if (!_disposed && source != null) {
                if (pause) {
                    source.Pause();
                } 
                else {
                    source.UnPause();
                }
            }
        }
        
        protected void OnVolumeChange (float to, float from) {
            if (!_disposed) {
                source.volume = to;
            }
        }
        
        // Manually pushed update call from sound channel
        internal void Update (float dt) {
            if (!complete._) {
                volume.Update(dt);
                // A non-looping sound that is not paused and no longer playing has reached its
                // end, so it completes itself.
                if (!_looping && !paused._ && !source.isPlaying) {
                    Dispose();
                }
            }
        }
        
        public void Dispose () {
            // The pause connection is dropped on every call, while complete is set only the first
            // time.
            if (_pauseMonitor != null) _pauseMonitor.Dispose();
            if (!_disposed) {
                _disposed = true;
                if (!complete._) {
                    complete._ = true;   
                }
            }
        }
    }
}
