	/*
	 * Holds the variants of one sound and picks one at random per play, avoiding the same variant
	 * twice in a row when there are at least two.
	 */
	using UnityEngine;
	using System;
	using System.Collections.Generic;
	using LANNEVAN.Util;
	using Bombe;
	
	namespace LANNEVAN.Sound {

		public class RandomGroup : Disposable {
			private List<Sound> _sounds;
			private int _lastPlayID = -1;
			
			internal string	path;
			internal string channel;
			internal int 	priority;
	
			internal RandomGroup () {
				_sounds = new List<Sound>();
			}
			
			public void Add (Sound sound) {
				_sounds.Add(sound);
			}
			
			public Sound GetRandom () {
				if (_sounds.Count == 1) {
					return _sounds[0];
				}
				int r = -1;
				// Redraws until the index differs from the last one; e.g. with three sounds and
				// last index 1, a draw of 1 repeats and a draw of 2 is kept.
				do {
				   r = UnityEngine.Random.Range(0, _sounds.Count);
				// if only 1 sound, we can't avoid double-plays
				} while (r == _lastPlayID && _sounds.Count > 1);
				_lastPlayID = r;
				return _sounds[r];
			}
			
			public Playback PlayRandom (float volume = 1) {
				var sound = GetRandom();
				return sound.Play(volume);
			}
			
			public bool HasClip (AudioClip clip) {
				for (int i = 0; i < _sounds.Count; i++) {
					if (_sounds[i].clip.Equals(clip)) return true;
				}
				return false;
			}
			
			public void Dispose () {
				var i = _sounds.Count;
				while (i-- > 0) {
					_sounds[i].Dispose();		
				}
				_sounds.Clear();
			}


			public int numSounds {
				get {
					return _sounds.Count;
				}
			}
		}
	}
