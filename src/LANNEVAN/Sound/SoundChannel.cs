/*
 * Manages the playbacks of one named channel, taking AudioSources from a shared pool and returning
 * them when a playback completes. Play either replaces what is active by priority, when the
 * channel is limited to one playback, or adds another playback, and announces the sound id through
 * the play signal. The owner must call Update each frame so playbacks can detect their end and
 * complete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LANNEVAN.Util;
using Bombe;

namespace LANNEVAN.Sound {
	public class SoundChannel : Disposable 	{
			protected List<NormalPlayback>  _activePlaybacks;
			protected List<int>				_priorities;
			protected Signal<string>		_playEmitter;
			protected List<Disposable>		_disposables;
			
			public Pool<AudioSource> pool;

			public bool usePriority = true;
			public bool overwriteSamePriority = true;
			protected int _maxPlaybacks = 1;
			public int maxPlaybacks {
				get { return _maxPlaybacks; }
				set {
					if (value != _maxPlaybacks) {
						_maxPlaybacks = value;
					}
				}
			}

			public SoundChannel (string name, Pool<AudioSource> pool, Signal<string> playEmitter) {
				this.pool = pool;
				_disposables = new List<Disposable>();
				_priorities = new List<int>();
				_activePlaybacks = new List<NormalPlayback>();

				this.name = name;
				volume = new AnimatedFloat(1);

				_playEmitter = playEmitter;
			}


			public string name { get; private set; }
			
			public AnimatedFloat volume { get; private set; }

			public int numActivePlaybacks {
				get { return _activePlaybacks.Count; }
			}


		// ________________________
		// Events

			public void OnVolumeChange (float to, float from) {
			}

			// Response to Playback player telling us it's complete
			public void OnPlaybackCompleted (NormalPlayback playback) {
				// The clip is cleared and the source disabled before pooling, so a source taken
				// from the pool later carries no old clip.
				_activePlaybacks.Remove(playback);
				playback.source.Stop();
				playback.source.enabled = false;
				playback.source.clip = null;
				pool.Put(playback.source);
				playback.source = null;
			}

		// ________________________
		// Functionality
			
		
			public Playback Play (Sound sound, float volume, bool loop) {
				// Priority rules apply only when maxPlaybacks is exactly 1; any other value falls
				// through to the else branch, which adds playbacks without stopping others.
				if (_maxPlaybacks == 1 && usePriority) {
					var highestPrio = GetHighestPriority();
					// For example, with active priority 5, a new priority-5 sound plays only if
					// overwriteSamePriority is set. With nothing active, any priority plays.
					var assignSound = overwriteSamePriority ? sound.priority >= highestPrio : sound.priority > highestPrio;
					if (assignSound) {
						StopAll();
						_playEmitter.Emit(sound.id);
						return AssignPlayback(sound, volume, loop);
					}
					else {
						// A rejected sound still gets a Playback object, but nothing is played or
						// announced.
						return new DummyPlayback(sound, volume);
					}
				}
				else {
					_playEmitter.Emit(sound.id);
					return AssignPlayback(sound, volume, loop);
				}
			}

			private Playback AssignPlayback (Sound sound, float volume, bool looping) {
				var playback = new NormalPlayback(pool.Take(), sound, volume, looping);
				_activePlaybacks.Add(playback);
				// The connection is kept in _disposables so Dispose can cut it, until the playback completes.
				SignalConnection connection = null;
				// The handler frees the source back to the pool, then removes and disposes its own
				// connection; connection is read only when the handler runs, after the assignment
				// below.
				Action<bool, bool> onComplete = (to, from)=>{ OnPlaybackCompleted(playback); _disposables.Remove(connection); connection.Dispose(); };
				connection = playback.complete.changed.Connect(onComplete);
				_disposables.Add(connection);
				return playback;
			}

			public void StopAll () {
				// Walks backward, so completion handlers that remove the current entry do not
				// shift entries still to visit.
				var i = _activePlaybacks.Count;
				while (i-- > 0) {
					_activePlaybacks[i].Dispose();
				}
				_activePlaybacks.Clear();
			}


			public int GetHighestPriority () {
				// Starts below every priority, so an idle channel takes negative ones too.
				int prio = int.MinValue;
				var i = _activePlaybacks.Count;
				while (i-- > 0) {
					var playback = _activePlaybacks[i];
					if (playback.sound.priority > prio) {
						prio = playback.sound.priority;
					}
				}
				return prio;
			}


		// ________________________
		// Update and cleanup
			public void Update (float dt) {
				volume.Update(dt);
				var i = _activePlaybacks.Count;
				// Backward for the same reason as StopAll: a playback may dispose itself during
				// Update and leave the list.
				while (i-- > 0) {
					_activePlaybacks[i].Update(dt);
				}
			}
			
			public void Dispose () {
				StopAll();

				// cleanup signal connections
				var i = _disposables.Count;
				while (i-- > 0) {
					_disposables[i].Dispose();
				}
				_playEmitter = null;
			}


	}
}
