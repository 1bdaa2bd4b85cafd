// Stand-in of DOTween (DG.Tweening): own small tween engine written from the game's calls; not DOTween's code.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>
    /// A tween or a sequence: a clock over <c>loops</c> passes of <c>duration</c> seconds. Top-level tweens are
    /// advanced by the TweenManager; tweens inside a sequence are moved by the sequence.
    /// </summary>
    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease;
        internal float overshoot = 1.70158f, period;
        internal TweenCallback onComplete;
        internal Sequence parent;
        internal bool active = true, playing = true, complete, started;
        internal float elapsed;

        internal Tween() { }

        internal float FullDuration => loops < 0 ? (duration > 0f ? float.PositiveInfinity : 0f) : duration * loops;

        /// <summary>Applies the value at <paramref name="position"/> (0..duration, already mirrored for yoyo) of pass <paramref name="loop"/>.</summary>
        internal abstract void Apply(float position, int loop);

        /// <summary>Puts back what the tween changed, as at its start.</summary>
        internal abstract void Rewind();

        /// <summary>Sets the tween to <paramref name="time"/> seconds into its passes.</summary>
        internal void Goto(float time)
        {
            int loop;
            float local;
            if (duration <= 0f || (loops >= 0 && time >= FullDuration))
            {
                loop = Math.Max(loops, 1) - 1;
                local = duration;
            }
            else
            {
                loop = (int)(time / duration);
                local = time - loop * duration;
            }
            Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - local : local, loop);
        }

        /// <summary>One frame of a top-level tween.</summary>
        internal void Update(float deltaTime)
        {
            if (!active || !playing || parent != null)
            {
                return;
            }
            float full = FullDuration;
            elapsed = Math.Min(elapsed + deltaTime, full);
            Goto(elapsed);
            if (active && playing && elapsed >= full)
            {
                Finish();
            }
        }

        /// <summary>Completion: OnComplete, then the kill, unless the callback restarted the tween.</summary>
        internal void Finish()
        {
            complete = true;
            playing = false;
            onComplete?.Invoke();
            if (complete && active)
            {
                Stop();
            }
        }

        internal virtual void Stop()
        {
            active = false;
            playing = false;
        }

        internal void Replay()
        {
            Rewind();
            elapsed = 0f;
            complete = false;
            playing = true;
        }
    }

    /// <summary>
    /// A tween of one value, kept as up to four floats: it reads its start value when it first runs and moves to
    /// the end value along its ease (plus an offset path for shakes and jumps).
    /// </summary>
    public sealed class Tweener : Tween
    {
        readonly Func<float[]> getter;
        readonly Action<float[]> setter;
        readonly float[] endValue;
        float[] start, change;
        /// <summary>Euler angles: take the shortest way to the end value.</summary>
        internal bool angles;
        internal bool snapping;
        /// <summary>An offset added at each eased progress (shakes, jumps).</summary>
        internal Func<float, float[]> offset;

        /// <param name="endValue">null: ends where it starts (shakes).</param>
        internal Tweener(UnityEngine.Object target, float duration, Func<float[]> getter, Action<float[]> setter, float[] endValue)
        {
            this.target = target;
            this.duration = duration;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            ease = Ease.OutQuad;
        }

        internal override void Apply(float position, int loop)
        {
            if (target == null)
            {
                throw new TargetDestroyedException();
            }
            try
            {
                Set(position, loop);
            }
            catch (Exception)
            {
                // The getter or setter failed on its target.
                throw new TargetDestroyedException();
            }
        }

        void Set(float position, int loop)
        {
            if (!started)
            {
                started = true;
                start = getter();
                change = new float[start.Length];
                for (int i = 0; i < start.Length; i++)
                {
                    change[i] = endValue == null ? 0f : endValue[i] - start[i];
                    if (angles)
                    {
                        change[i] -= 360f * (float)Math.Round(change[i] / 360f);
                    }
                }
            }
            float eased = EaseFunctions.Evaluate(ease, duration > 0f ? position / duration : 1f, overshoot, period);
            float steps = loopType == LoopType.Incremental ? loop : 0f;
            float[] extra = offset?.Invoke(eased);
            var value = new float[start.Length];
            for (int i = 0; i < value.Length; i++)
            {
                float v = start[i] + change[i] * (steps + eased) + (extra == null ? 0f : extra[i]);
                value[i] = snapping ? (float)Math.Round(v) : v;
            }
            setter(value);
        }

        internal override void Rewind()
        {
            if (started)
            {
                Apply(0f, 0);
            }
        }
    }

    /// <summary>
    /// A timeline of tweens, intervals and callbacks. Its own ease (Linear by default) bends the timeline; it
    /// moves its tweens forward in order and backward in reverse order, and fires callbacks when passed forward.
    /// </summary>
    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            internal float at;
            internal Tween tween;
            internal TweenCallback callback;
        }

        readonly List<Item> items = new List<Item>();
        float lastInsert, lastPosition;
        int lastLoop;
        /// <summary>At the start of a pass: a callback at the current position still fires.</summary>
        bool fresh;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal void Insert(float at, Tween tween)
        {
            if (tween == null)
            {
                return;
            }
            tween.parent = this;
            if (tween.loops < 0)
            {
                tween.loops = 1;
            }
            items.Add(new Item { at = at, tween = tween });
            lastInsert = at;
            duration = Math.Max(duration, at + tween.FullDuration);
        }

        internal void Append(Tween tween) => Insert(duration, tween);

        internal void Join(Tween tween) => Insert(lastInsert, tween);

        internal void AppendInterval(float interval) => duration += interval;

        internal void AppendCallback(TweenCallback callback) => items.Add(new Item { at = duration, callback = callback });

        internal override void Apply(float position, int loop)
        {
            float p = duration > 0f ? Math.Clamp(EaseFunctions.Evaluate(ease, position / duration, overshoot, period), 0f, 1f) * duration : 0f;
            if (!started)
            {
                started = true;
                fresh = true;
                lastPosition = 0f;
                lastLoop = loop;
            }
            if (loop != lastLoop)
            {
                // Ends the last pass where it was heading, then starts the new one (a restart goes back to 0).
                float end = loopType == LoopType.Yoyo && lastLoop % 2 == 1 ? 0f : duration;
                Move(lastPosition, end);
                lastPosition = end;
                if (loopType != LoopType.Yoyo)
                {
                    Move(duration, 0f);
                    lastPosition = 0f;
                    fresh = true;
                }
                lastLoop = loop;
            }
            if (active)
            {
                Move(lastPosition, p);
                lastPosition = p;
            }
        }

        void Move(float from, float to)
        {
            if (to >= from)
            {
                bool first = fresh;
                fresh = false;
                for (int i = 0; i < items.Count && active; i++)
                {
                    Item item = items[i];
                    if (item.callback != null)
                    {
                        if ((first ? from <= item.at : from < item.at) && item.at <= to)
                        {
                            item.callback();
                        }
                    }
                    else if (item.at <= to && item.at + item.tween.FullDuration >= from)
                    {
                        MoveNested(item.tween, to - item.at);
                    }
                }
            }
            else
            {
                for (int i = items.Count - 1; i >= 0 && active; i--)
                {
                    Item item = items[i];
                    if (item.tween != null && item.tween.started && item.at <= from && item.at + item.tween.FullDuration >= to)
                    {
                        MoveNested(item.tween, Math.Max(0f, to - item.at));
                    }
                }
            }
        }

        static void MoveNested(Tween tween, float time)
        {
            if (!tween.active)
            {
                return;
            }
            float full = tween.FullDuration;
            tween.Goto(Math.Min(time, full));
            if (time < full)
            {
                tween.complete = false;
            }
            else if (!tween.complete)
            {
                tween.complete = true;
                tween.onComplete?.Invoke();
            }
        }

        internal override void Rewind()
        {
            if (started && duration > 0f)
            {
                Move(duration, 0f);
                lastPosition = 0f;
                lastLoop = 0;
                fresh = true;
            }
        }

        internal override void Stop()
        {
            base.Stop();
            foreach (Item item in items)
            {
                item.tween?.Stop();
            }
        }
    }

    /// <summary>Thrown when a tween's target is destroyed or null, or its getter or setter threw; the manager then kills the tween quietly.</summary>
    internal sealed class TargetDestroyedException : Exception { }
}
