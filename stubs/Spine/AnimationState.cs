// Stands in for the Spine runtime (spine-csharp, 2.x era): AnimationState with its tracks and queued entries, and the
// Animation, TrackEntry, Event and EventData it hands out. There is no skeleton data: every animation is a blank
// placeholder of one second, and its named events are the keys the scene builder added with SkeletonAnimation.AddEvent.
using System.Collections.Generic;
using System.Linq;

namespace Spine
{
	public class Animation
	{
		public Animation(string name, float duration) { Name = name; Duration = duration; }
		public string Name { get; private set; }
		public float Duration { get; private set; }
	}

	public class EventData
	{
		// Public here (internal in the runtime): the game reads it.
		public string name;
		public EventData(string name) { this.name = name; }
	}

	public class Event
	{
		public Event(EventData data) { Data = data; }
		public EventData Data { get; private set; }
	}

	public class TrackEntry
	{
		internal TrackEntry next;
		public Animation Animation { get; internal set; }
		public bool Loop { get; internal set; }
		public float Delay { get; internal set; }
		public float Time { get; set; }
		public float EndTime { get { return Animation.Duration; } }
	}

	public class AnimationState
	{
		public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
		public event EventDelegate Event;

		internal readonly Spine.Unity.SkeletonAnimation owner;
		readonly List<TrackEntry> _tracks = new List<TrackEntry>();

		internal AnimationState(Spine.Unity.SkeletonAnimation owner) { this.owner = owner; }

		public TrackEntry GetCurrent(int trackIndex) { return trackIndex < _tracks.Count ? _tracks[trackIndex] : null; }

		// Plays the animation at once and drops what was queued on the track.
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			var entry = new TrackEntry { Animation = new Animation(animationName, 1f), Loop = loop };
			SetCurrent(trackIndex, entry);
			return entry;
		}

		// Queues the animation after the track's last entry; a delay <= 0 counts from that entry's end.
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			var entry = new TrackEntry { Animation = new Animation(animationName, 1f), Loop = loop };
			var last = GetCurrent(trackIndex);
			if (last == null) { SetCurrent(trackIndex, entry); return entry; }
			while (last.next != null) last = last.next;
			entry.Delay = delay <= 0 ? last.EndTime + delay : delay;
			last.next = entry;
			return entry;
		}

		public void Update(float delta)
		{
			for (int i = 0; i < _tracks.Count; i++)
			{
				var entry = _tracks[i];
				if (entry == null) continue;
				float to = entry.Time + delta;
				while (true)
				{
					var next = entry.next;
					bool switching = next != null && to >= next.Delay;
					float from = entry.Time;
					entry.Time = switching ? next.Delay : to;
					Advance(i, entry, from, entry.Time);
					if (!switching || _tracks[i] != entry) break;
					to -= next.Delay;
					SetCurrent(i, next);
					entry = next;
				}
			}
		}

		void SetCurrent(int trackIndex, TrackEntry entry)
		{
			while (_tracks.Count <= trackIndex) _tracks.Add(null);
			_tracks[trackIndex] = entry;
		}

		// Fires the entry's events with a time in [from, to), loop by loop.
		void Advance(int trackIndex, TrackEntry entry, float from, float to)
		{
			float d = entry.EndTime;
			if (to <= from || d <= 0) return;
			var keys = owner == null ? null : owner.events.Where(k => k.animation == entry.Animation.Name).OrderBy(k => k.time).ToList();
			int last = entry.Loop ? (int)(to / d) : 0;
			for (int n = (int)(from / d); n <= last; n++)
			{
				if (keys != null && Event != null)
				{
					foreach (var k in keys)
					{
						float t = n * d + k.time;
						if (t >= from && t < to) Event(this, trackIndex, new Event(new EventData(k.name)));
					}
				}
			}
		}
	}
}
