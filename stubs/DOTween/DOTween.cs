// Stand-in for DOTween (DG.Tweening, DG.Tweening.Core), written for this project from the game's
// calls: tweens and sequences that the engine's frames move. A tween takes its start value when it
// is first reached; a tween whose target is destroyed is killed with the tween that holds it.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// This stub has only these eight eases; DOTween's Ease enum has many more, such as the cubic,
    /// elastic and bounce ones.
    /// </summary>
    public enum Ease
    {
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InBack,
        OutBack
    }

    /// <summary>
    /// DOTween's RotateMode also has WorldAxisAdd and LocalAxisAdd, which this stub lacks.
    /// </summary>
    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal bool killed;
        internal bool nested;
        internal Ease ease = Ease.OutQuad;
        private float position;
        private int completedLoops;
        private bool cycleStart = true;

        /// <summary>Moves the tween from one time of its cycle to a later one.</summary>
        internal abstract void Goto(float from, float to, bool includeFrom);

        internal abstract void Rewind();

        internal abstract bool TargetDestroyed();

        public void Kill(bool complete = false)
        {
            if (complete && !killed)
            {
                Goto(position, duration, cycleStart);
            }
            killed = true;
        }

        /// <summary>Returns false once the tween has played all its loops.</summary>
        internal bool Step(float delta)
        {
            float to = position + delta;
            while (to >= duration)
            {
                Goto(position, duration, cycleStart);
                completedLoops++;
                if (loops >= 0 && completedLoops >= Math.Max(loops, 1))
                {
                    return false;
                }
                Rewind();
                to = duration > 0 ? to - duration : 0;
                position = 0;
                cycleStart = true;
                if (duration <= 0)
                {
                    return true;
                }
            }
            Goto(position, to, cycleStart);
            position = to;
            cycleStart = false;
            return true;
        }
    }

    public abstract class Tweener : Tween
    {
    }

    public sealed class Sequence : Tween
    {
        private List<(float at, Tween tween, TweenCallback callback)> items = new List<(float, Tween, TweenCallback)>();
        private float lastStart;

        internal Sequence()
        {
            duration = 0;
        }

        public Sequence Append(Tween tween)
        {
            return Insert(duration, tween);
        }

        public Sequence Join(Tween tween)
        {
            return Insert(lastStart, tween);
        }

        public Sequence AppendInterval(float interval)
        {
            lastStart = duration;
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            lastStart = duration;
            items.Add((duration, null, callback));
            return this;
        }

        private Sequence Insert(float at, Tween tween)
        {
            tween.nested = true;
            lastStart = at;
            items.Add((at, tween, null));
            duration = Math.Max(duration, at + tween.duration);
            return this;
        }

        internal override void Goto(float from, float to, bool includeFrom)
        {
            foreach ((float at, Tween tween, TweenCallback callback) in items)
            {
                if (killed)
                {
                    return;
                }
                if (tween == null)
                {
                    if (at <= to && (at > from || (includeFrom && at >= from)))
                    {
                        callback();
                    }
                }
                else if (at <= to && at + tween.duration >= from)
                {
                    if (tween.TargetDestroyed())
                    {
                        killed = true;
                        return;
                    }
                    tween.Goto(Math.Max(from - at, 0), Math.Min(to - at, tween.duration), includeFrom || at > from);
                }
            }
        }

        internal override void Rewind()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                items[i].tween?.Rewind();
            }
        }

        internal override bool TargetDestroyed()
        {
            return false;
        }
    }

    public static class DOTween
    {
        private static List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            return Play(new Sequence());
        }

        internal static T Play<T>(T tween) where T : Tween
        {
            tweens.Add(tween);
            return tween;
        }

        internal static void Step(float delta)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.killed || tween.nested)
                {
                    continue;
                }
                try
                {
                    if (tween.TargetDestroyed() || !tween.Step(delta))
                    {
                        tween.killed = true;
                    }
                }
                catch (Exception e)
                {
                    tween.killed = true;
                    UnityEngine.Debug.LogException(e);
                }
            }
            tweens.RemoveAll(tween => tween.killed || tween.nested);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        public static T SetLoops<T>(this T tween, int loops) where T : Tween
        {
            tween.loops = loops;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static TweenerCore DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, Vector3.one * endValue, duration);
        }

        public static TweenerCore DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerCore(target, () => target.localScale, value => target.localScale = value, endValue, duration, false);
        }

        public static TweenerCore DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new TweenerCore(target, () => target.localPosition, value => target.localPosition = new Vector3(value.x, target.localPosition.y, target.localPosition.z), new Vector3(endValue, 0), duration, false);
        }

        /// <summary>Turns by the given angles, adding to whatever else turns the target.</summary>
        public static TweenerCore DOBlendableRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new TweenerCore(target, null, value => target.rotation = target.rotation * Quaternion.Euler(value), byValue, duration, true);
        }

        public static TweenerCore DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Fade(target, () => target.color, color => target.color = color, endValue, duration);
        }

        public static TweenerCore DOFade(this Image target, float endValue, float duration)
        {
            return Fade(target, () => target.color, color => target.color = color, endValue, duration);
        }

        private static TweenerCore Fade(UnityEngine.Object target, Func<Color> getter, Action<Color> setter, float endValue, float duration)
        {
            return new TweenerCore(target, () => new Vector3(getter().a, 0), value => setter(new Color(getter().r, getter().g, getter().b, value.x)), new Vector3(endValue, 0), duration, false);
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>
    /// A tween of up to three values from their start to endValue; a relative one applies only the
    /// change since its last step.
    /// </summary>
    public class TweenerCore : Tweener
    {
        private UnityEngine.Object target;
        /// <summary>
        /// This stub carries every value as a Vector3, with alpha and single coordinates in x.
        /// DOTween's TweenerCore is instead generic over the value, end-value and options types.
        /// </summary>
        private Func<Vector3> getter;
        private Action<Vector3> setter;
        private Vector3 endValue;
        private Vector3 startValue;
        private Vector3 applied;
        private bool relative;
        private bool started;

        internal TweenerCore(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration, bool relative)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.relative = relative;
            DOTween.Play(this);
        }

        internal override void Goto(float from, float to, bool includeFrom)
        {
            if (!started)
            {
                started = true;
                startValue = relative ? Vector3.zero : getter();
            }
            Apply(duration > 0 ? Evaluate(ease, to / duration) : 1);
        }

        internal override void Rewind()
        {
            if (started)
            {
                Apply(0);
            }
        }

        internal override bool TargetDestroyed()
        {
            return !target;
        }

        private void Apply(float t)
        {
            Vector3 value = Vector3.LerpUnclamped(startValue, endValue, t);
            if (relative)
            {
                setter(value - applied);
                applied = value;
            }
            else
            {
                setter(value);
            }
        }

        private static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InSine:
                    return 1 - Mathf.Cos(t * Mathf.PI / 2);
                case Ease.OutSine:
                    return Mathf.Sin(t * Mathf.PI / 2);
                case Ease.InOutSine:
                    return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1);
                case Ease.InQuad:
                    return t * t;
                case Ease.InBack:
                    return t * t * ((s + 1) * t - s);
                case Ease.OutBack:
                    t -= 1;
                    return t * t * ((s + 1) * t + s) + 1;
                default:
                    return -t * (t - 2);
            }
        }
    }
}
