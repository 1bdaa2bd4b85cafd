// Stand-in of DOTween (DG.Tweening): own small tween engine written from the game's calls; not DOTween's code.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>Ease curves. After Linear they come in In/Out/InOut triples per family (EaseFunctions relies on that order).</summary>
    public enum Ease
    {
        Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InCirc, OutCirc, InOutCirc,
        InExpo, OutExpo, InOutExpo,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce,
        InElastic, OutElastic, InOutElastic,
        Flash, InFlash, OutFlash, InOutFlash
    }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast, FastBeyond360 }

    public static class DOTween
    {
        /// <summary>A new empty sequence, playing at once.</summary>
        public static Sequence Sequence() => TweenManager.Add(new Sequence());
    }

    /// <summary>Settings that SetAs copies onto a tween.</summary>
    public class TweenParams
    {
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease? ease;

        public TweenParams SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public TweenParams SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }
    }

    /// <summary>
    /// Runs every playing top-level tween on the engine's frames (game time), from the Update of a hidden
    /// DontDestroyOnLoad object made on the first tween and made again if it was destroyed (EngineLoop.Reset).
    /// </summary>
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static Core.DOTweenComponent component;

        internal static T Add<T>(T tween) where T : Tween
        {
            if (component == null)
            {
                // A new world: tweens of the old one are dropped.
                foreach (Tween old in tweens)
                {
                    old.Stop();
                }
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                component = go.AddComponent<Core.DOTweenComponent>();
            }
            tweens.Add(tween);
            return tween;
        }

        /// <summary>Kills the top-level tweens of <paramref name="target"/>; returns how many.</summary>
        internal static int Kill(Object target, bool complete)
        {
            int count = 0;
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.active && ReferenceEquals(tween.target, target))
                {
                    tween.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                try
                {
                    tween.Update(deltaTime);
                }
                catch (TargetDestroyedException)
                {
                    // Safe mode: a tween whose target is gone or null, or whose getter or setter threw, is killed without its callbacks.
                    tween.Stop();
                }
            }
            tweens.RemoveAll(t => !t.active || t.parent != null);
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>The hidden object's behaviour: advances all tweens each frame.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            TweenManager.Update(Time.deltaTime);
        }
    }
}
