// Small working replacement of the DOTween package: only the members this game calls.
// Tweens live in one static list (they outlive scene loads; Host.Resetting clears it) and advance
// on Host.Tick by Time.deltaTime, or Time.unscaledDeltaTime after SetUpdate(true). Each goes
// linearly from the value read when it starts (after its delay) to its end value.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear
    }

    public abstract class Tween
    {
        internal object id;
        internal float delay;
        internal bool unscaled;
        internal int loops = 1;
        internal TweenCallback onComplete;
        internal bool active = true;
        float elapsed;
        bool delayDone;
        int loopsDone;

        internal abstract float Duration { get; }

        // Sets the tween to time t of one loop (0..Duration); the first call reads the start values.
        internal abstract void Goto(float t);

        // Called when a new loop starts.
        internal virtual void Rewind()
        {
        }

        internal abstract bool TargetDestroyed { get; }

        internal abstract bool HasTarget(object target);

        internal void Advance(float dt)
        {
            elapsed += dt;
            if (!delayDone)
            {
                if (elapsed < delay)
                    return;
                elapsed -= delay;
                delayDone = true;
            }
            float d = Duration;
            while (active)
            {
                if (elapsed < d)
                {
                    Goto(elapsed);
                    return;
                }
                Goto(d);
                loopsDone++;
                if (loops >= 0 && loopsDone >= Math.Max(loops, 1))
                {
                    Finish();
                    return;
                }
                elapsed = d > 0 ? elapsed - d : 0;
                Rewind();
                if (d <= 0)
                    return;
            }
        }

        // Stops the tween; with complete it first jumps to the end and calls OnComplete.
        internal void Kill(bool complete)
        {
            if (!active)
                return;
            if (!complete)
            {
                active = false;
                return;
            }
            Goto(Duration);
            Finish();
        }

        internal void Finish()
        {
            active = false;
            onComplete?.Invoke();
        }
    }

    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly bool hasTarget;
        readonly float duration;
        readonly Action begin;
        readonly Action<float> apply;
        bool started;

        internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            hasTarget = target is not null;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
        }

        internal override float Duration => duration;

        internal override bool TargetDestroyed => hasTarget && target == null;

        internal override bool HasTarget(object t) => hasTarget && ReferenceEquals(target, t);

        internal override void Goto(float t)
        {
            if (!started)
            {
                started = true;
                begin?.Invoke();
            }
            // Progress here is always linear time over duration, while DOTween passes it through
            // the tween's ease, which is OutQuad unless another is set.
            apply?.Invoke(duration > 0 ? Math.Min(t / duration, 1f) : 1f);
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        readonly List<bool> reached = new List<bool>();

        // The appended tween is played by the sequence, one after the other.
        public Sequence Append(Tween t)
        {
            DOTween.Remove(t);
            items.Add(t);
            reached.Add(false);
            return this;
        }

        internal override float Duration
        {
            get
            {
                float d = 0;
                foreach (var t in items)
                    d += t.delay + t.Duration;
                return d;
            }
        }

        internal override bool TargetDestroyed => items.Exists(t => t.TargetDestroyed);

        internal override bool HasTarget(object target) => false;

        internal override void Goto(float time)
        {
            float start = 0;
            for (int i = 0; i < items.Count && time >= start; i++)
            {
                var item = items[i];
                float full = item.delay + item.Duration;
                float local = Math.Min(time - start, full);
                if (!reached[i])
                {
                    if (local >= item.delay)
                        item.Goto(local - item.delay);
                    if (local >= full)
                    {
                        reached[i] = true;
                        item.onComplete?.Invoke();
                    }
                }
                start += full;
            }
        }

        internal override void Rewind()
        {
            for (int i = 0; i < reached.Count; i++)
                reached[i] = false;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Host.Tick += Update;
            Host.Resetting += () => tweens.Clear();
        }

        internal static T Add<T>(T t) where T : Tween
        {
            tweens.Add(t);
            return t;
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        // Kills the tweens with this id (or this target); complete runs their end first.
        public static int Kill(object targetOrId, bool complete = false)
        {
            int killed = 0;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || !(Equals(t.id, targetOrId) || t.HasTarget(targetOrId)))
                    continue;
                killed++;
                Run(t, () => t.Kill(complete));
            }
            tweens.RemoveAll(t => !t.active);
            return killed;
        }

        static void Update()
        {
            if (tweens.Count == 0)
                return;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active)
                    continue;
                if (t.TargetDestroyed)
                {
                    t.active = false;
                    continue;
                }
                float dt = t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                Run(t, () => t.Advance(dt));
            }
            tweens.RemoveAll(t => !t.active);
        }

        // A throwing tween is stopped and reported as a script error; the others go on.
        static void Run(Tween t, Action step)
        {
            try
            {
                step();
            }
            catch (Exception e)
            {
                t.active = false;
                Debug.LogException(e);
            }
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var t = DOTween.Add(new Tweener(null, delay, null, null));
            t.unscaled = ignoreTimeScale;
            t.onComplete = callback;
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        // Only linear easing exists here.
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            // The ease argument is dropped without effect in this stub, unlike DOTween, which
            // stores it on the tween and uses it for every later update.
            return t;
        }

        // -1 loops for ever; each loop restarts from the start values.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = default;
            return Make(target, duration, () => start = target.position,
                f => target.position = f >= 1 ? endValue : Vector3.Lerp(start, endValue, f));
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Quaternion start = default;
            Quaternion end = Quaternion.Euler(endValue);
            return Make(target, duration, () => start = target.rotation,
                f => target.rotation = f >= 1 ? end : Quaternion.Slerp(start, end, f));
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Quaternion start = default;
            Quaternion end = Quaternion.Euler(endValue);
            return Make(target, duration, () => start = target.localRotation,
                f => target.localRotation = f >= 1 ? end : Quaternion.Slerp(start, end, f));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = default;
            return Make(target, duration, () => start = target.localScale,
                f => target.localScale = f >= 1 ? endValue : Vector3.Lerp(start, endValue, f));
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            Color start = default;
            return Make(target, duration, () => start = target.color,
                f => target.color = f >= 1 ? endValue : Color.Lerp(start, endValue, f));
        }

        static Tweener Make(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            return DOTween.Add(new Tweener(target, duration, begin, apply));
        }
    }
}
