// Stand-in for the Spine runtime and its Unity plug-in (not the game). There are no bones: an
// animation only lasts its duration and raises its events at their times. Both are read from a
// placeholder skeleton file Resources/Spine/OBJECTNAME.json in the program's folder, e.g.
// {"animation": {"duration": 1.0, "events": {"zhandou": 0.5}}}, where OBJECTNAME is the name of
// the GameObject carrying the SkeletonGraphic. Without a file or entry: 1 s, no events.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace Spine
{
    public delegate void TrackEntryDelegate(TrackEntry trackEntry);
    public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

    public class EventData
    {
        public EventData(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public class Event
    {
        public Event(EventData data) { Data = data; }
        public EventData Data { get; private set; }
    }

    class Animation
    {
        internal readonly List<KeyValuePair<string, float>> events = new List<KeyValuePair<string, float>>();
        public Animation(float duration) { Duration = duration; }
        public float Duration { get; private set; }
    }

    public class TrackEntry
    {
        internal float startAt;   // on the previous entry's clock
        internal Animation Animation;
        internal bool Loop;
        internal float TrackTime;
        public event TrackEntryDelegate Complete;

        internal void RaiseComplete() { if (Complete != null) Complete(this); }
    }

    public class Skeleton
    {
        /// <summary>
        /// The Spine runtime resets every bone and slot to the setup pose here; this stub has none,
        /// so the call does nothing.
        /// </summary>
        public void SetToSetupPose() { }
    }

    public class AnimationState
    {
        class Track { public TrackEntry current; public readonly List<TrackEntry> queue = new List<TrackEntry>(); }

        readonly Dictionary<string, Animation> animations;
        readonly Dictionary<int, Track> tracks = new Dictionary<int, Track>();

        public event TrackEntryEventDelegate Event;

        internal AnimationState(string skeletonName) { animations = LoadSkeleton(skeletonName); }

        Animation FindAnimation(string name)
        {
            Animation a;
            // An unknown name gives a 1 s animation with no events in this stub, where the Spine
            // runtime's SetAnimation and AddAnimation throw an ArgumentException for an animation
            // that is not found.
            return animations.TryGetValue(name, out a) ? a : new Animation(1f);
        }

        static float Number(JsonData d) { return d.IsInt ? (int)d : (float)(double)d; }

        static Dictionary<string, Animation> LoadSkeleton(string objectName)
        {
            Dictionary<string, Animation> result = new Dictionary<string, Animation>();
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Spine", objectName + ".json");
            if (!File.Exists(file)) return result;
            JsonData root = JsonMapper.ToObject(File.ReadAllText(file));
            foreach (string name in root.Keys)
            {
                JsonData entry = root[name];
                Animation a = new Animation(entry.ContainsKey("duration") ? Number(entry["duration"]) : 1f);
                if (entry.ContainsKey("events"))
                    foreach (string ev in entry["events"].Keys)
                        a.events.Add(new KeyValuePair<string, float>(ev, Number(entry["events"][ev])));
                result[name] = a;
            }
            return result;
        }

        Track GetTrack(int index)
        {
            Track t;
            if (!tracks.TryGetValue(index, out t)) tracks[index] = t = new Track();
            return t;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Track t = GetTrack(trackIndex);
            t.queue.Clear();
            t.current = new TrackEntry { Animation = FindAnimation(animationName), Loop = loop };
            return t.current;
        }

        /// <summary>Queued after the last entry (the game queues only after a SetAnimation, behind
        /// entries that do not loop): the delay (&lt;= 0) counts from the end of that entry.</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            Track t = GetTrack(trackIndex);
            TrackEntry entry = new TrackEntry { Animation = FindAnimation(animationName), Loop = loop };
            TrackEntry last = t.queue.Count > 0 ? t.queue[t.queue.Count - 1] : t.current;
            // The delay is always added to the last entry's duration here; the Spine runtime does
            // that only for a delay of zero or less and counts a positive delay from the start of
            // that entry.
            entry.startAt = last.Animation.Duration + delay;
            t.queue.Add(entry);
            return entry;
        }

        internal void Update(float dt)
        {
            foreach (Track t in new List<Track>(tracks.Values))
            {
                float left = dt;
                while (t.current != null)
                {
                    TrackEntry e = t.current;
                    TrackEntry next = t.queue.Count > 0 ? t.queue[0] : null;
                    float from = e.TrackTime;
                    float to = next != null ? Math.Min(from + left, Math.Max(next.startAt, from)) : from + left;
                    left -= to - from;
                    e.TrackTime = to;
                    Advance(e, from, to);
                    if (t.current != e || next == null || to < next.startAt) break;
                    t.queue.RemoveAt(0);
                    t.current = next;
                }
            }
        }

        /// <summary>Raises the entry's events and completions between two times on its clock.</summary>
        void Advance(TrackEntry e, float from, float to)
        {
            float d = e.Animation.Duration;
            if (!e.Loop)
            {
                if (from >= d) return;
                Raise(e, from, to, to >= d, d);
                return;
            }
            for (int guard = 0; from < to && guard < 1000; guard++)
            {
                float cycleStart = (int)(from / d) * d;
                float segEnd = Math.Min(to, cycleStart + d);
                bool ends = segEnd >= cycleStart + d;
                Raise(e, from - cycleStart, segEnd - cycleStart, ends, d);
                from = segEnd;
            }
        }

        void Raise(TrackEntry e, float from, float to, bool ends, float d)
        {
            foreach (KeyValuePair<string, float> ev in e.Animation.events)
                if (Event != null && ev.Value >= from && (ev.Value < to || (ends && ev.Value <= d)))
                    Event(e, new Spine.Event(new EventData(ev.Key)));
            if (ends) e.RaiseComplete();
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
    {
        AnimationState m_state;
        readonly Skeleton m_skeleton = new Skeleton();

        /// <summary>While frozen the animation does not move on.</summary>
        public bool freeze;

        public AnimationState AnimationState
        {
            // Built on first use from the object's name, not from a skeleton data asset as in the
            // Spine plug-in.
            get { return m_state ?? (m_state = new AnimationState(gameObject.name)); }
        }

        public Skeleton Skeleton { get { return m_skeleton; } }

        void Update()
        {
            if (!freeze && m_state != null) m_state.Update(UnityEngine.Time.deltaTime);
        }
    }
}
