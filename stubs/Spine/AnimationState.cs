// Stand-in for the Spine runtime (namespace Spine): skeleton data, animations with event keys, and the animation state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Spine
{
    public class AtlasPage { }

    public class EventData
    {
        public EventData(string name) { Name = name; }
        public string Name { get; }
        public override string ToString() => Name;
    }

    public class Event
    {
        public Event(float time, EventData data) { Time = time; Data = data; }
        public float Time { get; }
        public EventData Data { get; }
        /// <summary>
        /// Spine's Event also carries Int and Float values; only the String value is kept here.
        /// </summary>
        public string String { get; set; }
        public override string ToString() => Data.Name;
    }

    public class Animation
    {
        public string name;
        public float duration;
        public List<Event> events;

        public Animation(string name, List<Event> events, float duration)
        {
            this.name = name;
            this.events = events.OrderBy(e => e.Time).ToList();
            this.duration = duration;
        }

        public override string ToString() => name;
    }

    public class SkeletonData
    {
        public List<Animation> animations = new List<Animation>();
        public Animation FindAnimation(string animationName) => animations.FirstOrDefault(a => a.name == animationName);
    }

    public class Skeleton
    {
        public Skeleton(SkeletonData data) { Data = data; }
        public SkeletonData Data { get; }
        public bool FlipX { get; set; }
    }

    public class TrackEntry
    {
        internal TrackEntry next;
        internal float lastTime = -1, delay;
        public Animation Animation { get; internal set; }
        public bool Loop { get; internal set; }
        public float Time { get; internal set; }
        public override string ToString() => Animation.name;
    }

    public class AnimationState
    {
        public delegate void StartEndDelegate(AnimationState state, int trackIndex);
        public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);

        public StartEndDelegate End;
        /// <summary>
        /// Spine's AnimationState also raises Start and Complete; this one has only End and Event,
        /// so loop completions are never reported.
        /// </summary>
        public EventDelegate Event;

        readonly SkeletonData _data;
        readonly List<TrackEntry> _tracks = new List<TrackEntry>();

        public AnimationState(SkeletonData data) { _data = data; }

        TrackEntry Current(int track) => track < _tracks.Count ? _tracks[track] : null;

        TrackEntry NewEntry(string animationName, bool loop)
        {
            var animation = _data.FindAnimation(animationName) ?? throw new ArgumentException("Animation not found: " + animationName, nameof(animationName));
            return new TrackEntry { Animation = animation, Loop = loop };
        }

        /// <summary>Makes the entry current; the replaced one (if any) gets End, after the new one is in place.</summary>
        void SetCurrent(int track, TrackEntry entry)
        {
            while (_tracks.Count <= track) _tracks.Add(null);
            var old = _tracks[track];
            _tracks[track] = entry;
            if (old != null) End?.Invoke(this, track);
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = NewEntry(animationName, loop);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = NewEntry(animationName, loop);
            var last = Current(trackIndex);
            if (last == null)
            {
                SetCurrent(trackIndex, entry);
                return entry;
            }
            while (last.next != null) last = last.next;
            last.next = entry;
            entry.delay = delay <= 0 ? delay + last.Animation.duration : delay;
            return entry;
        }

        /// <summary>Advances time. An entry moves on (queued entry due, or a one-shot at its end) once Apply has reached that point.</summary>
        public void Update(float delta)
        {
            for (int i = 0; i < _tracks.Count; i++)
            {
                var current = _tracks[i];
                if (current == null) continue;
                // No time scale and no mixing between animations apply here, unlike Spine's
                // AnimationState.
                current.Time += delta;
                var next = current.next;
                if (next != null && current.lastTime >= next.delay)
                {
                    next.Time = current.Time - next.delay;
                    SetCurrent(i, next);
                }
                else if (next == null && !current.Loop && current.lastTime >= current.Animation.duration)
                {
                    _tracks[i] = null;
                    End?.Invoke(this, i);
                }
            }
        }

        /// <summary>Fires Event for each event key crossed since the last Apply (looping entries wrap and fire again).</summary>
        public void Apply(Skeleton skeleton)
        {
            // The skeleton argument is not used: Spine poses the skeleton's bones from the
            // animation's timelines in Apply, while this only fires event keys.
            for (int i = 0; i < _tracks.Count; i++)
            {
                var entry = _tracks[i];
                if (entry == null) continue;
                float last = entry.lastTime, time = entry.Time, d = entry.Animation.duration;
                entry.lastTime = time;
                var crossed = new List<Event>();
                if (entry.Loop && d > 0)
                {
                    for (int k = Math.Max(0, (int)Math.Floor(time / d) - 1); k <= (int)Math.Floor(time / d); k++)
                        crossed.AddRange(entry.Animation.events.Where(e => last < k * d + e.Time && k * d + e.Time <= time));
                }
                else crossed.AddRange(entry.Animation.events.Where(e => last < e.Time && e.Time <= time));
                foreach (var e in crossed) Event?.Invoke(this, i, e);
            }
        }

        public override string ToString()
        {
            var names = _tracks.Where(t => t != null).Select(t => t.Animation.name).ToList();
            return names.Count == 0 ? "<none>" : string.Join(", ", names);
        }
    }
}
