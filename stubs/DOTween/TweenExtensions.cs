// Stand-in of DOTween (DG.Tweening): own small tween engine written from the game's calls; not DOTween's code.
namespace DG.Tweening
{
    /// <summary>Settings, chained on a new tween. A null tween is passed through.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null)
            {
                t.ease = ease;
            }
            return t;
        }

        /// <param name="loops">-1: forever.</param>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null && !t.started)
            {
                t.loops = loops == 0 ? 1 : loops;
            }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && !t.started)
            {
                t.loops = loops == 0 ? 1 : loops;
                t.loopType = loopType;
            }
            return t;
        }

        public static T SetAs<T>(this T t, TweenParams tweenParams) where T : Tween
        {
            if (t != null && tweenParams != null)
            {
                t.SetLoops(tweenParams.loops, tweenParams.loopType);
                if (tweenParams.ease.HasValue)
                {
                    t.ease = tweenParams.ease.Value;
                }
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onComplete = action;
            }
            return t;
        }

        /// <summary>Adds the tween at the end of the sequence; the sequence runs it from then on.</summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null && s.active)
            {
                s.Append(t);
            }
            return s;
        }

        /// <summary>Adds the tween at the start time of the last one added.</summary>
        public static Sequence Join(this Sequence s, Tween t)
        {
            if (s != null && s.active)
            {
                s.Join(t);
            }
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s != null && s.active)
            {
                s.AppendInterval(interval);
            }
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (s != null && s.active)
            {
                s.AppendCallback(callback);
            }
            return s;
        }
    }

    /// <summary>Control calls. All accept a null tween and do nothing on a killed one.</summary>
    public static class TweenExtensions
    {
        /// <param name="complete">true: jump to the end and call OnComplete first.</param>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active)
            {
                return;
            }
            if (complete && !t.complete)
            {
                t.elapsed = t.loops < 0 ? t.duration : t.FullDuration;
                t.Goto(t.elapsed);
                t.complete = true;
                t.onComplete?.Invoke();
            }
            t.Stop();
        }

        /// <summary>Back to the start values and playing again from the beginning.</summary>
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t != null && t.active)
            {
                t.Replay();
            }
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && !t.complete)
            {
                t.playing = true;
            }
            return t;
        }
    }
}
