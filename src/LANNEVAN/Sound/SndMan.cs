/*
 * Registers sounds and random groups of sounds under string ids, puts each sound on a named
 * channel, and plays them. Unknown ids and empty groups get a shared dummy playback that is
 * already complete. AddClip looks up the sound's channel when the sound is added, so channels
 * should be created with CreateChannel before sounds are loaded onto them. All channels share one
 * pool of AudioSource components on this game object and the playbackStarted signal. Update
 * advances every channel each frame, and OnDestroy disposes the channels, sounds, groups and pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Bombe;
using LANNEVAN.Localization;

namespace LANNEVAN.Sound {
	public class SndMan : MonoBehaviour {
		
		[System.Serializable]
		public class StartingSound {
			public string id;
			public int priority;
			public AudioClip audio;
			public string soundChannel = "vo";
		}
		
		[System.Serializable]
		public class StartingChannel {
			public string name;
			public int maxPlaybacks = 1;
			public bool usePriority = true;
		}
		
		#region fields
		public Dictionary<string, Sound> _sounds;
		public Dictionary<string, RandomGroup> _randomGroups;

		/// <summary>
		/// This one instance stands in whenever nothing can be played; since it reports complete,
		/// callers waiting on it finish at once.
		/// </summary>
		public static readonly DummyPlayback DUMMY_PLAYBACK = new DummyPlayback (null, 1);

		public string defaultChannel;
		public static float playbackSpeed = 1;

		public Signal<string> playbackStarted { get; protected set; }
		internal Pool<AudioSource> sourcePool;

		private List<SoundChannel> _channels;
		#endregion

		public SndMan () {
			// Sources are created on demand as components of this game object, and the deallocator
			// destroys a source component when the pool releases it.
			sourcePool = new Pool<AudioSource>(() => gameObject.AddComponent<AudioSource>());
			sourcePool.deallocator = (source) => Destroy(source);
			_channels = new List<SoundChannel>();
			_randomGroups = new Dictionary<string, RandomGroup>();
			_sounds = new Dictionary<string, Sound>();
			playbackStarted = new Signal<string>(null);
		}

		private void OnDestroy () {
			int i = _channels.Count;
			// Channels are disposed before the sounds and groups, and the pool last, because every
			// channel was built with the pool.
			while (i-- > 0) {
				_channels[i].Dispose();
			}

			foreach (var snd in _sounds.Values) {
				snd.Dispose();
			}

			foreach (var rg in _randomGroups.Values) {
				rg.Dispose();
			}

			_randomGroups.Clear();
			_sounds.Clear();
			_channels.Clear();

			sourcePool.Dispose();
		}


		// ----

		// MARK: SndMan usage

		public SndMan SetDefaultChannel (string name) {
			defaultChannel = name;
			return this;
		}

		public SndMan SetDefaultChannel (SoundChannel channel) {
			SetDefaultChannel(channel.name);
			return this;
		}

		public Sound LoadSound(string path, string id = null, string channelName = null) {
			var clip = Resources.Load<AudioClip>(path);
			// A null id falls back to the resource path as the key, so loading the same path twice
			// without an id throws from Dictionary.Add.
			string nm = id != null ? id : path;
			return AddClip(clip, nm, channelName);
		}

		public Sound LoadLocalized(string path, string id = null, string channelName = null) {
			string nm = id != null ? id : path;
			// Both branches pass the same key, because nm equals path when id is null.
			return id == null ? AddClip(LocalizationManager.LoadClip(path), path, channelName) :
				AddClip(LocalizationManager.LoadClip(path), nm, channelName);
		}

		public Sound AddClip(AudioClip clip, string id, string channelName = null) {
			// A null channelName means defaultChannel, which is null until set, and a name with no
			// created channel gives a null channel.
			SoundChannel channel = channelName != null ? GetChannel(channelName) : GetChannel(defaultChannel);
			Sound newSound = new Sound(clip, channel);
			newSound.id = id;
			_sounds.Add(id, newSound);
			return newSound;
		}
		
		/// <summary>
		/// Loads a group of sounds from a folder. Each sound clip will have the same priority.
		/// </summary>
		public SndMan LoadRandomGroup(string path, string id, int priority, string channelName = null) {
			var clips = Resources.LoadAll<AudioClip>(path);

			var group = InternalCreateGroup(path, id, priority, channelName);
			for (int i = 0; i < clips.Length; i++) {
				// Each clip is keyed as path + "/item" + index, e.g. "sfx/hits/item0" and
				// "sfx/hits/item1", and takes the group's priority.
				group.Add(AddClip(clips[i], group.path + "/item" + i, group.channel).SetPriority(group.priority));
			}
			return this;
		}

		/// <summary>
		/// Adds a particular sound from the path to a given random group referenced by ID
		/// </summary>
		public SndMan LoadToGroup(string id, string path) {
			var clip = Resources.Load<AudioClip>(path);
			
			AddToGroup(id, clip);
			return this;
		}
		
		public SndMan LoadToGroupLocalized(string id, string path) {
			AudioClip clip = LocalizationManager.LoadClip(path);

			AddToGroup(id, clip);
			return this;
		}
		
		public SndMan CreateGroup(string id, int priority, string channelName = null) {
			
			// Groups made without a folder get the path "__group" + id, so a clip added to group
			// "steps" is keyed "__groupsteps/item0".
			InternalCreateGroup("__group" + id, id, priority, channelName);

			return this;
		}

		protected RandomGroup InternalCreateGroup(string path, string id, int priority, string channelName = null) {

			var group = new RandomGroup();
			group.path = path;
			group.priority = priority;
			group.channel = channelName;
			// A duplicate group id throws here from Dictionary.Add.
			_randomGroups.Add(id, group);
			return group;
		}

		public SndMan AddToGroup(string groupID, Sound sound) {
			// An unknown groupID throws KeyNotFoundException from the indexer.
			var group = _randomGroups[groupID];
			// The key's index is read from numSounds before the Add call, and the given Sound's
			// clip is registered again as a separate Sound.
			group.Add(AddClip(sound.clip, group.path + "/item" + group.numSounds, group.channel).SetPriority(group.priority));
			return this;
		}

		// MARK: Group manipulation

		public SndMan AddToGroup(string groupID, AudioClip clip) {
			var group = _randomGroups[groupID];
			group.Add(AddClip(clip, group.path + "/item" + group.numSounds, group.channel).SetPriority(group.priority));
			return this;
		}

		public bool GroupHasClip(string groupID, AudioClip clip) {
			if (!HasGroup(groupID)) {
				return false;
			}
			var group = _randomGroups[groupID];
			return group.HasClip(clip);
		}

		public SndMan LoadRandomGroupLocalized(string path, string id, int priority, string channelName = null) {
			var clips = LocalizationManager.LoadClips(path);

			// The group keeps its path, priority and channel, as InternalCreateGroup's do, for AddToGroup.
			var group = new RandomGroup();
			group.path = path;
			group.priority = priority;
			group.channel = channelName;
			for (int i = 0; i < clips.Length; i++) {
				// Keys and priorities match LoadRandomGroup's, but here the group is added to
				// _randomGroups only after its clips are registered.
				group.Add(AddClip(clips[i], path + "/item" + i, channelName).SetPriority(priority));
			}
			
			_randomGroups.Add(id, group);
			return this;
		}

		public Playback PlayRandom(string id, float volume = 1) {
			if (_randomGroups.ContainsKey(id)) {
				// An existing but empty group logs a warning and returns the dummy without picking
				// a sound.
				if (_randomGroups[id].numSounds > 0) {
					return GetRandomFromGroup(id).Play(volume);
				} else {
					Debug.LogWarning("No sounds in RandomGroup: " + id);
					return DUMMY_PLAYBACK;
				}
			} else {
				Debug.LogWarning("Attempting to PlayRandom group ID not registered: " + id);
			}
			return DUMMY_PLAYBACK;
		}

		public bool HasGroup (string id) {
			return _randomGroups.ContainsKey(id);
		}

		public Sound GetRandomFromGroup (string id) {
			if (_randomGroups.ContainsKey(id)) {
				return _randomGroups[id].GetRandom();
			} else {
				Debug.LogWarning("Attempting to GetRandomFromGroup ID not registered: " + id);
			}
			// Callers get null for an unknown group id.
			return null;
		}

		public Playback Play(string id, float volume = 1) {
			if (_sounds.ContainsKey(id)) {
				return GetSound(id).Play(volume);
			} else {
				Debug.LogWarning("Missing SndMan sound id: " + id);
			}
			return DUMMY_PLAYBACK;
		}

		public bool HasSound (string id) {
			return _sounds.ContainsKey(id);
		}

		public SoundChannel GetChannel (string name) {
			int index = ChannelIndex(name);
			
			return index > -1 ? _channels[index] : null;
		}

		public Sound GetSound(string name) {
			// Unlike Play, this throws for an unknown name, so check with HasSound first.
			return _sounds[name];
		}

		public int ChannelIndex (string name) {
			int index = _channels.Count;
			// Channels are only added through CreateChannel, which refuses duplicate names, so
			// searching backwards finds the one match.
			while (index-- > 0) {
				if (_channels[index].name == name) {
					return index;
				}
			}
			return -1;
		}

		public SoundChannel CreateChannel (string name, int maxPlaybacks = 1, bool usePriority = true, bool setAsDefault = false) {
			int index = ChannelIndex(name);
			// For an existing name, the new maxPlaybacks, usePriority and setAsDefault arguments
			// are ignored.
			if (index > -1) {
				Debug.LogWarning("Channel: " + name + " already created. Not creating channel, using existing.");
				return _channels[index];
			} else {
				var ch = new SoundChannel(name, sourcePool, playbackStarted);
				ch.maxPlaybacks = maxPlaybacks;
				ch.usePriority = usePriority;
				_channels.Add(ch);
				if (setAsDefault) {
					defaultChannel = name;
				}
				return ch;
			}
		}

		private void Update () {
			int i = _channels.Count;
			// Each channel is advanced once per frame with that frame's deltaTime.
			while (i-- > 0) {
				_channels[i].Update(Time.deltaTime);
			}
		}
	}
}
