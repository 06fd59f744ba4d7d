/*
 * Sound pairs an audio clip with the channel fixed at creation and hands play and loop requests to
 * that channel, which returns the playback. DummyPlayback is a playback that is already complete,
 * ignores disposal, and returns itself when exempted from pausing.
 */
using UnityEngine;
using Bombe;

namespace LANNEVAN.Sound {
	public class Sound {
		public int priority;
		internal AudioClip clip;
		internal string id;
		public float duration { get; private set; }

		protected SoundChannel _channel { get; private set; }

		internal Sound(AudioClip clip, SoundChannel channel) {
			this.clip = clip;
			_channel = channel;
			// Duration is read once from the clip, so a null clip throws here.
			duration = clip.length;
		}

		public Playback Play(float volume = 1) {
			return _channel.Play(this, volume, false);
		}

		public Playback Loop(float volume = 1) {
			return _channel.Play(this, volume, true);
		}

		public Sound SetPriority(int priority) {
			// Returns this so that a priority can be chained onto AddClip, as the group loaders
			// do.
			this.priority = priority;
			return this;
		}

		internal void Dispose() {
			// Dropping the channel and clip lets SndMan.OnDestroy release them.
			_channel = null;
			clip = null;
		}
	}
	
	// This is here so Player objects can safely be set to null
	public class DummyPlayback : Disposable, Playback {
		public DummyPlayback (Sound sound, float volume) {
			this.sound = sound;
			this.volume = new AnimatedFloat(volume, null);
			paused = new Value<bool>(false, null);
			complete = new Value<bool>(true, null);
		}

		public Sound sound { get; private set; }
		public AnimatedFloat volume { get; private set; }
		public Value<bool> paused { get; private set; }
		public Value<bool> complete { get; private set; }

		public void Dispose () {}

		public Playback DontPauseOnGamePause () { return this; }
	}
}
