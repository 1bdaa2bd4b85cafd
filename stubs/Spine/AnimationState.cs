// Stand-in of the Spine runtime (spine-csharp: AnimationState, TrackEntry, Animation, Skeleton, Skin): it remembers the
// clips on each track and keeps their clocks; nothing is posed or drawn. Own code, not Spine's.
using System.Collections.Generic;

namespace Spine
{
    /// <summary>A clip, known by name only; every clip lasts <see cref="DefaultDuration"/> unless set.</summary>
    public class Animation
    {
        internal const float DefaultDuration = 1f;
        public string name;
        internal float duration = DefaultDuration;

        public Animation(string name)
        {
            this.name = name;
        }

        public string Name => name;
    }

    /// <summary>A clip playing (or queued) on a track.</summary>
    public class TrackEntry
    {
        public Animation animation;
        public float timeScale = 1f;
        internal bool loop;
        /// <summary>Seconds of clip time played.</summary>
        internal float trackTime;
        /// <summary>For a queued entry: the time of the entry before it at which this one starts.</summary>
        internal float delay;
        internal TrackEntry next;

        /// <summary>True once the clip has played through once.</summary>
        public bool IsComplete => trackTime >= animation.duration;
    }

    /// <summary>The tracks of a skeleton: the current clip of each and the clips queued after it.</summary>
    public class AnimationState
    {
        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        internal object owner;

        /// <summary>Plays the clip on the track at once, dropping what was playing or queued there.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { animation = new Animation(animationName), loop = loop };
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>
        /// Queues the clip after the last one on the track: <paramref name="delay"/> seconds after that one starts, or,
        /// if delay &lt;= 0, when it has played through once (plus delay). On an empty track it plays at once.
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last = trackIndex < tracks.Count ? tracks[trackIndex] : null;
            if (last == null)
            {
                return SetAnimation(trackIndex, animationName, loop);
            }
            while (last.next != null)
            {
                last = last.next;
            }
            last.next = new TrackEntry { animation = new Animation(animationName), loop = loop, delay = delay > 0f ? delay : last.animation.duration + delay };
            return last.next;
        }

        /// <summary>Advances every track by <paramref name="delta"/> seconds, moving on to queued clips when due.</summary>
        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks[i];
                if (current == null)
                {
                    continue;
                }
                current.trackTime += delta * current.timeScale;
                while (current.next != null && current.trackTime >= current.next.delay)
                {
                    TrackEntry next = current.next;
                    next.trackTime = (current.trackTime - next.delay) * next.timeScale;
                    current = next;
                }
                tracks[i] = current;
            }
        }

        /// <summary>Poses the skeleton: nothing to do without bones.</summary>
        public bool Apply(Skeleton skeleton) => true;

        internal TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;
    }

    public class Skin
    {
        public string name;

        public Skin(string name)
        {
            this.name = name;
        }

        public string Name => name;
    }

    /// <summary>A skeleton's skin and tint; the poses are not kept.</summary>
    public class Skeleton
    {
        public Skin Skin { get; private set; }
        internal float r = 1f, g = 1f, b = 1f, a = 1f;

        public void SetSkin(string skinName) => Skin = skinName == null ? null : new Skin(skinName);

        public void SetSkin(Skin newSkin) => Skin = newSkin;

        public void SetSlotsToSetupPose() { }

        public void SetToSetupPose() { }
    }
}
