// Stand-in for the skeletal-animation runtime's AnimationState, TrackEntry and Event.
// No skeleton data: every animation lasts zero time, so a single play completes at the next update that moves time
// on, and a looping one completes a loop at each such update; no animation holds event keys, so Event never fires.
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);
        public delegate void EventDelegate(AnimationState state, int trackIndex, Spine.Event e);

        public event CompleteDelegate Complete;
        public event EventDelegate Event;
        public float TimeScale = 1f;

        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        /// <summary>Plays the animation now on the track; what was queued there is dropped.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            TrackEntry entry = new TrackEntry { loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>Queues the animation after the last one on the track; it starts once the one before has played
        /// delay seconds (or has ended, as all last zero time). On an empty track it starts now.</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null) return SetAnimation(trackIndex, animationName, loop);
            while (last.next != null) last = last.next;
            last.next = new TrackEntry { loop = loop, delay = delay };
            return last.next;
        }

        internal void Update(float delta)
        {
            delta *= TimeScale;
            if (delta <= 0f) return;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null) continue;
                entry.Time += delta;
                if (entry.loop || entry.loopCount == 0)
                {
                    entry.loopCount++;
                    entry.OnComplete(this, i);
                    if (Complete != null) Complete(this, i, entry.loopCount);
                }
                if (tracks[i] == entry && entry.next != null && entry.Time >= entry.next.delay) tracks[i] = entry.next;
            }
        }
    }

    public class TrackEntry
    {
        internal bool loop;
        internal float delay;
        internal int loopCount;
        internal TrackEntry next;

        public event AnimationState.CompleteDelegate Complete;
        public float Time;

        /// <summary>The animation's length: zero, as no skeleton data holds one.</summary>
        public float EndTime { get { return 0f; } }

        internal void OnComplete(AnimationState state, int trackIndex)
        {
            if (Complete != null) Complete(state, trackIndex, loopCount);
        }
    }

    public class Event
    {
        public EventData Data;
    }

    public class EventData
    {
        public string Name;
    }
}
