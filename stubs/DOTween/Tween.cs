// Stand-in for DOTween's Tween, Tweener and Sequence: values moved over the player loop, then callbacks.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    /// <summary>
    /// Nine of DOTween's eases; others such as InSine, OutCubic or InBack are absent.
    /// </summary>
    public enum Ease { Linear, InQuad, OutQuad, InOutQuad, InOutSine, InOutCirc, OutBounce, InOutBounce, InOutElastic }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal TweenCallback onStart;
        internal TweenCallback<int> onWaypointChange;
        internal object target;
        internal float delay, duration, elapsed;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal bool active = true, started, completed;
        internal Sequence sequence;

        // Frame times summed in floats fall a hair short of round values (60 x 1/60 < 1).
        internal const float Epsilon = 1e-5f;

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : delay + duration * loops;

        internal virtual void Startup() { }
        internal abstract void Apply(float value, int loop);

        internal bool TargetDestroyed()
        {
            if (target is UnityEngine.Object o && !o) return true;
            if (this is Sequence s)
                foreach (var item in s.items)
                    if (item.tween != null && item.tween.TargetDestroyed()) return true;
            return false;
        }

        // Puts the tween at time t (its delay included) and fires its callbacks.
        internal void Goto(float t)
        {
            if (!active) return;
            if (t + Epsilon < delay)
            {
                elapsed = t;
                completed = false;
                if (started) Apply(EaseManager.Evaluate(ease, 0f), 0);
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
                onStart?.Invoke();
                if (!active) return;
            }
            float p = t - delay;
            bool done = loops >= 0 && p + Epsilon >= duration * loops;
            int loop;
            float f;
            if (duration <= 0f) { loop = 0; f = 1f; done = true; }
            else if (done) { loop = loops - 1; f = 1f; }
            else { loop = (int)(p / duration); f = Math.Min(1f, p / duration - loop); }
            elapsed = t;
            Apply(EaseManager.Evaluate(ease, f), loop);
            if (!active) return;
            if (!done) completed = false;
            else if (!completed && active)
            {
                completed = true;
                onComplete?.Invoke();
            }
        }

        internal void KillTween()
        {
            if (!active || sequence != null) return;
            DoKill();
        }

        internal void DoKill()
        {
            if (!active) return;
            active = false;
            TweenManager.Remove(this);
            if (this is Sequence s)
                foreach (var item in s.items)
                    if (item.tween != null) item.tween.active = false;
        }
    }

    public class Tweener : Tween
    {
        readonly Action capture;
        readonly Action<float> apply;
        bool captured;

        internal Tweener(object target, float duration, Action capture, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.capture = capture;
            this.apply = apply;
        }

        // The start value is read when the tween starts (after its delay); a zero duration applies the end at once.
        internal static Tweener Create<T>(object target, Func<T> get, Action<T> set, Func<T, float, T> at, float duration)
        {
            T start = default;
            return Register(new Tweener(target, duration, () => start = get(), f => set(at(start, f))));
        }

        internal static Tweener Register(Tweener t)
        {
            TweenManager.Add(t);
            if (t.duration <= 0f)
            {
                t.Startup();
                t.Apply(1f, 0);
            }
            return t;
        }

        internal override void Startup()
        {
            if (captured) return;
            captured = true;
            capture();
        }

        internal override void Apply(float value, int loop) => apply(value);
    }

    public sealed class Sequence : Tween
    {
        internal sealed class Item
        {
            public float start, span;
            public Tween tween;
        }

        internal readonly List<Item> items = new List<Item>();
        int lastLoop;

        internal Sequence()
        {
            ease = Ease.Linear;
            TweenManager.Add(this);
        }

        /// <summary>
        /// Only Append is offered; DOTween's Sequence also has Join, Prepend, Insert,
        /// AppendInterval and AppendCallback.
        /// </summary>
        public Sequence Append(Tween t) => Insert(duration, t);

        internal Sequence Insert(float atPosition, Tween t)
        {
            if (t == null || !t.active || t.sequence != null) return this;
            TweenManager.Remove(t);
            t.sequence = this;
            if (t.loops < 0) t.loops = 1;
            var item = new Item { start = atPosition, span = t.FullDuration, tween = t };
            items.Add(item);
            duration = Math.Max(duration, item.start + item.span);
            return this;
        }

        internal override void Apply(float value, int loop)
        {
            float time = value * duration;
            if (loop != lastLoop)
            {
                if (loop > lastLoop)
                {
                    Render(duration);
                    for (int i = items.Count - 1; i >= 0; i--)
                        if (items[i].tween != null && items[i].tween.started) items[i].tween.Goto(0f);
                }
                lastLoop = loop;
            }
            Render(time);
        }

        void Render(float time)
        {
            for (int n = 0; n < items.Count && active; n++)
            {
                var item = items[n];
                var t = item.tween;
                if (time < item.start && !t.started) continue;
                float local = Math.Min(Math.Max(time - item.start, 0f), item.span);
                if (!t.started || t.elapsed != local) t.Goto(local);
            }
        }
    }
}
