// Stand-in of DOTween (DG.Tweening): own small tween engine written from the game's calls; not DOTween's code.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>The shortcut tweens the game starts on transforms, UI, sprites and the camera. Each plays at once.</summary>
    public static class ShortcutExtensions
    {
        static readonly System.Random random = new System.Random();

        static float[] Values(Vector3 v) => new[] { v.x, v.y, v.z };

        static Vector3 ToVector3(float[] v) => new Vector3(v[0], v[1], v[2]);

        static float[] Values(Color c) => new[] { c.r, c.g, c.b, c.a };

        static Tweener Start(Tweener tweener) => TweenManager.Add(tweener);

        static Tweener Vector(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration, bool snapping = false)
        {
            return Start(new Tweener(target, duration, () => Values(get()), v => set(ToVector3(v)), Values(endValue)) { snapping = snapping });
        }

        /// <summary>A tween of one axis (0 x, 1 y, 2 z) of a vector; the other axes are left as they are each frame.</summary>
        static Tweener Axis(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, int axis, float endValue, float duration, bool snapping = false)
        {
            return Start(new Tweener(target, duration, () => new[] { Values(get())[axis] }, v =>
            {
                float[] all = Values(get());
                all[axis] = v[0];
                set(ToVector3(all));
            }, new[] { endValue }) { snapping = snapping });
        }

        /// <summary>Kills every tween whose target is <paramref name="target"/>; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false) => TweenManager.Kill(target, complete);

        // Transform

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => DOScale(target, new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
            => Axis(target, () => target.localScale, v => target.localScale = v, 1, endValue, duration);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
            => Vector(target, () => target.position, v => target.position = v, endValue, duration);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
            => Axis(target, () => target.position, v => target.position = v, 1, endValue, duration);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
            => Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
            => Axis(target, () => target.localPosition, v => target.localPosition = v, 0, endValue, duration);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
            => Axis(target, () => target.localPosition, v => target.localPosition = v, 1, endValue, duration);

        /// <summary>Rotates the world Euler angles to <paramref name="endValue"/> the shortest way (RotateMode.Fast), or
        /// all the way from the current angles, past 360 (RotateMode.FastBeyond360).</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Tweener tweener = Vector(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
            tweener.angles = mode == RotateMode.Fast;
            return tweener;
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Tweener tweener = Vector(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
            tweener.angles = true;
            return tweener;
        }

        /// <summary>Shakes the local position in the x/y plane around where it starts, and ends there.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato = 10)
            => Shake(target, () => target.localPosition, v => target.localPosition = v, duration, strength, vibrato, 90f, true, false);

        /// <summary>Shakes the local rotation about z around where it starts, and ends there.</summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, float strength, int vibrato, float randomness, bool fadeOut)
            => Shake(target, () => target.localEulerAngles, v => target.localEulerAngles = v, duration, strength, vibrato, randomness, fadeOut, true);

        /// <summary>Shakes the local scale in x and y around where it starts, and ends there.</summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength, int vibrato, float randomness, bool fadeOut = true)
            => Shake(target, () => target.localScale, v => target.localScale = v, duration, strength, vibrato, randomness, fadeOut, false);

        /// <summary>
        /// A shake: vibrato points per second at random directions (each turned about 180 degrees, give or take
        /// <paramref name="randomness"/>, from the last), of <paramref name="strength"/> size, shrinking to nothing
        /// when <paramref name="fadeOut"/>; the value runs through them in straight lines from and back to its start.
        /// </summary>
        static Tweener Shake(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, float duration, float strength, int vibrato, float randomness, bool fadeOut, bool aboutZ)
        {
            int count = Math.Max(2, (int)(vibrato * duration));
            var points = new float[count + 1][];
            points[0] = new float[3];
            points[count] = new float[3];
            double angle;
            lock (random)
            {
                angle = random.NextDouble() * 360;
                for (int i = 1; i < count; i++)
                {
                    float size = fadeOut ? strength * (count - i) / count : strength;
                    float x = size * (float)Math.Cos(angle * Math.PI / 180), y = size * (float)Math.Sin(angle * Math.PI / 180);
                    points[i] = aboutZ ? new[] { 0f, 0f, x } : new[] { x, y, 0f };
                    angle += 180 + (random.NextDouble() * 2 - 1) * randomness;
                }
            }
            Tweener tweener = Start(new Tweener(target, duration, () => Values(get()), v => set(ToVector3(v)), null));
            tweener.ease = Ease.Linear;
            tweener.offset = progress =>
            {
                float at = progress * count;
                int i = Math.Min(count - 1, (int)at);
                float f = at - i;
                var result = new float[3];
                for (int axis = 0; axis < 3; axis++)
                {
                    result[axis] = points[i][axis] + (points[i + 1][axis] - points[i][axis]) * f;
                }
                return result;
            };
            return tweener;
        }

        // Camera

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
            => Start(new Tweener(target, duration, () => new[] { target.orthographicSize }, v => target.orthographicSize = v[0], new[] { endValue }));

        // RectTransform (DOTween's UI module)

        static Vector3 Anchored(RectTransform target) => new Vector3(target.anchoredPosition.x, target.anchoredPosition.y, 0f);

        static void SetAnchored(RectTransform target, Vector3 v) => target.anchoredPosition = new Vector2(v.x, v.y);

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => Vector(target, () => Anchored(target), v => SetAnchored(target, v), new Vector3(endValue.x, endValue.y, 0f), duration, snapping);

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
            => Axis(target, () => Anchored(target), v => SetAnchored(target, v), 0, endValue, duration, snapping);

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
            => Axis(target, () => Anchored(target), v => SetAnchored(target, v), 1, endValue, duration);

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
            => Vector(target, () => new Vector3(target.sizeDelta.x, target.sizeDelta.y, 0f), v => target.sizeDelta = new Vector2(v.x, v.y), new Vector3(endValue.x, endValue.y, 0f), duration);

        /// <summary>
        /// Moves the anchored position to <paramref name="endValue"/> in a straight line while y makes
        /// <paramref name="numJumps"/> arcs <paramref name="jumpPower"/> high; returned as a sequence.
        /// </summary>
        public static Sequence DOJumpAnchorPos(this RectTransform target, Vector2 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            int jumps = Math.Max(1, numJumps);
            Tweener move = Vector(target, () => Anchored(target), v => SetAnchored(target, v), new Vector3(endValue.x, endValue.y, 0f), duration, snapping);
            move.ease = Ease.Linear;
            move.offset = progress =>
            {
                float f = progress * jumps - (float)Math.Floor(progress * jumps);
                return new[] { 0f, jumpPower * 4f * f * (1f - f), 0f };
            };
            Sequence sequence = DOTween.Sequence();
            sequence.Append(move);
            return sequence;
        }

        // Graphic: Image and TextMeshPro (DOTween's UI module)

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
            => Start(new Tweener(target, duration, () => new[] { target.color.a }, v =>
            {
                Color c = target.color;
                c.a = v[0];
                target.color = c;
            }, new[] { endValue }));

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
            => Start(new Tweener(target, duration, () => Values(target.color), v => target.color = new Color(v[0], v[1], v[2], v[3]), Values(endValue)));

        // SpriteRenderer (DOTween's Sprite module)

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
            => Start(new Tweener(target, duration, () => new[] { target.color.a }, v =>
            {
                Color c = target.color;
                c.a = v[0];
                target.color = c;
            }, new[] { endValue }));
    }
}
