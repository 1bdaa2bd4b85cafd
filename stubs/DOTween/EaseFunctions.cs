// Stand-in of DOTween (DG.Tweening): own small tween engine written from the game's calls; not DOTween's code.
using System;

namespace DG.Tweening
{
    /// <summary>The ease curves, from the usual textbook formulas: progress 0..1 in, eased progress out.</summary>
    internal static class EaseFunctions
    {
        internal static float Evaluate(Ease ease, float t, float overshoot, float period)
        {
            t = Math.Clamp(t, 0f, 1f);
            if (ease == Ease.Linear)
            {
                return t;
            }
            if (ease >= Ease.Flash)
            {
                return Flash(ease - Ease.Flash, t, overshoot, period);
            }
            int family = ((int)ease - 1) / 3;
            switch (((int)ease - 1) % 3)
            {
                case 0:
                    return In(family, t, overshoot, period);
                case 1:
                    return 1f - In(family, 1f - t, overshoot, period);
                default:
                    return t < 0.5f ? In(family, 2f * t, overshoot, period) / 2f : 1f - In(family, 2f - 2f * t, overshoot, period) / 2f;
            }
        }

        /// <summary>The "In" curve of a family, in the order of the Ease enum: Sine, Quad, Cubic, Circ, Expo, Back, Bounce, Elastic.</summary>
        static float In(int family, float t, float overshoot, float period)
        {
            switch (family)
            {
                case 0:
                    return 1f - (float)Math.Cos(t * Math.PI / 2);
                case 1:
                    return t * t;
                case 2:
                    return t * t * t;
                case 3:
                    return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
                case 4:
                    return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
                case 5:
                    return t * t * ((overshoot + 1f) * t - overshoot);
                case 6:
                    return 1f - BounceOut(1f - t);
                default:
                    if (t <= 0f || t >= 1f)
                    {
                        return t;
                    }
                    float p = period > 0f ? period : 0.3f;
                    return -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1 - p / 4) * 2 * Math.PI / p));
            }
        }

        static float BounceOut(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d)
            {
                return n * t * t;
            }
            if (t < 2f / d)
            {
                t -= 1.5f / d;
                return n * t * t + 0.75f;
            }
            if (t < 2.5f / d)
            {
                t -= 2.25f / d;
                return n * t * t + 0.9375f;
            }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }

        /// <summary>
        /// Flash eases: the value goes to the end and back in (int)overshoot steps, so an odd count ends on the end
        /// value and an even one back at the start (the default 1.70158 gives one step). Each step is linear (Flash),
        /// quad in (InFlash), quad out (OutFlash) or quad in-out (InOutFlash). Period 0 returns fully to the start;
        /// towards 1 later returns get shallower, towards -1 earlier ones do.
        /// </summary>
        static float Flash(int kind, float t, float overshoot, float period)
        {
            int steps = Math.Max(1, (int)overshoot);
            int step = Math.Min(steps - 1, (int)(t * steps));
            float f = t * steps - step;
            float shaped = kind == 0 ? f : kind == 1 ? f * f : kind == 2 ? f * (2f - f) : f < 0.5f ? 2f * f * f : 1f - 2f * (1f - f) * (1f - f);
            float from = FlashLevel(step, steps, period), to = FlashLevel(step + 1, steps, period);
            return from + (to - from) * shaped;
        }

        /// <summary>The eased value reached after <paramref name="step"/> steps.</summary>
        static float FlashLevel(int step, int steps, float period)
        {
            if (step % 2 == 1)
            {
                return 1f;
            }
            if (step == 0)
            {
                return 0f;
            }
            float depth = period >= 0f ? 1f - period * step / steps : 1f + period * (1f - (float)step / steps);
            return 1f - Math.Clamp(depth, 0f, 1f);
        }
    }
}
