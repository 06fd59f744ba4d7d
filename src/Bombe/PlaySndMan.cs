/*
 * Wraps a sound as a timed action. The first Update starts playback and then returns -1 while it
 * plays and 0 once it completes. Completion clears the playback, so the next Update starts the
 * sound again. Dispose stops a playback that is still running.
 */
using UnityEngine;
using LANNEVAN.Sound;

namespace Bombe {
	public class PlaySndMan : IAction, Disposable {
		private LANNEVAN.Sound.Sound _sound;
		private float _volume;
		private Playback _playback;
		private bool _allowPlaybackDuringPause;

		public PlaySndMan (LANNEVAN.Sound.Sound sound, float volume = 1, bool allowPlaybackDuringPause = false) {
			_sound = sound;
			_volume = volume;
			_allowPlaybackDuringPause = allowPlaybackDuringPause;
		}

		public float Update (float dt, GameObject actor) {
			if (_playback == null) {
				_playback = _sound.Play(_volume);
				// The pause exemption is applied to each new playback right after it starts.
				if (_allowPlaybackDuringPause) {
					_playback.DontPauseOnGamePause();
				}
			}
			if (_playback.complete._) {
				_playback = null;
				return 0;
			} else {
				return -1;
			}
		}

		public void Dispose () {
			if (_playback != null && !_playback.complete._) {
				_playback.Dispose();
			}
		}
	}
}
