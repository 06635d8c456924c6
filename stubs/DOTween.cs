// Stand-in for DOTween (DG.Tweening), the tween library: only what the game's nodes call. Tweens
// read their start value when they begin and move on as the engine's frames advance time.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public enum Ease
    {
        OutQuad,
        InSine,
        InOutSine,
        InElastic,
        OutElastic
    }

    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);
    public delegate void TweenCallback();

    public class Tween
    {
        internal object target;
        internal float duration;
        internal float elapsed;
        internal int loops = 1;
        internal int completed;
        internal Ease ease;
        internal float amplitude = 1.70158f;
        internal float period;
        internal bool relative;
        internal bool killed;
        internal bool done;

        internal virtual void Render(float time)
        {
        }

        internal virtual void Rewind()
        {
        }

        /// <summary>Moves the tween on, looping as set; false once it has ended.</summary>
        internal bool Advance(float deltaTime)
        {
            elapsed += deltaTime;
            while (!killed)
            {
                if (elapsed < duration)
                {
                    Render(elapsed);
                    return true;
                }
                Render(duration);
                if (duration <= 0 || (loops >= 0 && ++completed >= loops))
                {
                    return false;
                }
                elapsed -= duration;
                Rewind();
            }
            return false;
        }
    }

    public class Tweener : Tween
    {
        internal DOGetter<float> getter;
        internal DOSetter<float> setter;
        internal float start;
        internal float end;
        private bool started;

        internal override void Render(float time)
        {
            if (!started)
            {
                started = true;
                start = getter();
                if (relative)
                {
                    end += start;
                }
            }
            setter(start + (end - start) * Evaluate(duration > 0 ? time / duration : 1));
        }

        private float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.InSine:
                    return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
                case Ease.InElastic:
                case Ease.OutElastic:
                    if (t <= 0 || t >= 1)
                    {
                        return t <= 0 ? 0 : 1;
                    }
                    double p = period == 0 ? 0.3 : period;
                    double a = Math.Max(amplitude, 1);
                    double s = amplitude < 1 ? p / 4 : p / (2 * Math.PI) * Math.Asin(1 / a);
                    return ease == Ease.OutElastic
                        ? (float)(a * Math.Pow(2, -10 * t) * Math.Sin((t - s) * 2 * Math.PI / p) + 1)
                        : (float)(-a * Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1 - s) * 2 * Math.PI / p));
                default:
                    return -t * (t - 2);
            }
        }
    }

    /// <summary>Steps one after another; a step begins when the one before it ends.</summary>
    public class Sequence : Tween
    {
        internal readonly List<(float at, Tween step)> steps = new List<(float at, Tween step)>();

        internal override void Render(float time)
        {
            foreach ((float at, Tween step) in steps)
            {
                if (killed || time < at)
                {
                    return;
                }
                if (!step.done)
                {
                    step.done = time >= at + step.duration;
                    step.Render(step.done ? step.duration : time - at);
                }
            }
        }

        internal override void Rewind()
        {
            foreach ((float at, Tween step) in steps)
            {
                step.done = false;
                step.Rewind();
            }
        }
    }

    internal class Callback : Tween
    {
        internal TweenCallback callback;

        internal override void Render(float time) => callback();
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Add(new Tweener { getter = getter, setter = setter, end = endValue, duration = duration });

        public static Sequence Sequence() => Add(new Sequence());

        /// <summary>Ends the target's tweens, first taking them to their end when complete.</summary>
        public static int Kill(object target, bool complete = false)
        {
            List<Tween> ending = active.FindAll(tween => tween.target == target);
            foreach (Tween tween in ending)
            {
                if (complete)
                {
                    tween.Render(tween.duration);
                }
                tween.killed = true;
                active.Remove(tween);
            }
            return ending.Count;
        }

        /// <summary>
        /// Returns nothing in this stub and never completes tweens first, unlike DOTween's KillAll,
        /// which takes a complete flag and returns how many tweens it killed.
        /// </summary>
        public static void KillAll()
        {
            active.ForEach(tween => tween.killed = true);
            active.Clear();
        }

        public static bool IsTweening(object target) => active.Exists(tween => tween.target == target);

        /// <summary>
        /// Takes one delta and advances every active tween in this stub, while DOTween's
        /// ManualUpdate takes a delta and an unscaled delta and moves only tweens set to manual
        /// update.
        /// </summary>
        public static void ManualUpdate(float deltaTime)
        {
            foreach (Tween tween in active.ToArray())
            {
                if (!tween.killed && !tween.Advance(deltaTime))
                {
                    tween.killed = true;
                    active.Remove(tween);
                }
            }
        }

        private static T Add<T>(T tween) where T : Tween
        {
            active.Add(tween);
            return tween;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        public static T SetEase<T>(this T tween, Ease ease, float amplitude, float period) where T : Tween
        {
            tween.amplitude = amplitude;
            tween.period = period;
            return tween.SetEase(ease);
        }

        /// <summary>How many times it plays; -1 for ever.</summary>
        public static T SetLoops<T>(this T tween, int loops) where T : Tween
        {
            tween.loops = loops;
            return tween;
        }

        public static T SetTarget<T>(this T tween, object target) where T : Tween
        {
            tween.target = target;
            return tween;
        }

        /// <summary>The end value counts from where the tween begins.</summary>
        public static T SetRelative<T>(this T tween) where T : Tween
        {
            tween.relative = true;
            return tween;
        }

        public static Sequence Append(this Sequence sequence, Tween tween)
        {
            DOTween.active.Remove(tween);
            sequence.steps.Add((sequence.duration, tween));
            sequence.duration += tween.duration;
            return sequence;
        }

        public static Sequence AppendCallback(this Sequence sequence, TweenCallback callback)
        {
            sequence.steps.Add((sequence.duration, new Callback { callback = callback }));
            return sequence;
        }
    }
}
