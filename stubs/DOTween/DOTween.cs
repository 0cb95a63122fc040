// Stand-in for DOTween (DG.Tweening, DG.Tweening.Core): tweens run on the engine stand-in's frame loop
// (UnityEngine.EngineHost.FrameUpdate) in scaled time (Time.deltaTime); EngineHost.Resetting kills them all.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    /// <summary>
    /// This stub has no Incremental loop type, which DOTween's LoopType offers.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>OutQuad is the default ease.</summary>
    public enum Ease { Linear, OutQuad }

    /// <summary>
    /// DOTween's RotateMode also has WorldAxisAdd and LocalAxisAdd; this stub has only the first
    /// two.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }

    public delegate void TweenCallback();

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            EngineHost.FrameUpdate += Update;
            EngineHost.Resetting += () =>
            {
                foreach (var t in tweens)
                {
                    t.alive = false;
                }
                tweens.Clear();
            };
        }

        /// <summary>
        /// Does nothing and returns void here; DOTween's Init sets up the engine and returns an
        /// IDOTweenInit for further settings.
        /// </summary>
        public static void Init()
        {
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Tweener.Make(null, () => getter(), v => setter(v), endValue, duration, Tweener.Lerp);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Tweener.Make(null, () => getter(), v => setter(v), endValue, duration,
                (a, b, t) => (int)Math.Round(a + (b - a) * (double)t));
        }

        /// <summary>Resumes every live tween with this id; returns how many.</summary>
        public static int Play(object id)
        {
            // Only the id is matched here; DOTween's Play also accepts a target and plays the
            // tweens on it.
            return ForEach(t => Equals(t.id, id), t => t.playing = true);
        }

        internal static int ForEach(Func<Tween, bool> match, Action<Tween> action)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
            {
                if (t.alive && match(t))
                {
                    action(t);
                    n++;
                }
            }
            return n;
        }

        internal static void Add(Tween t)
        {
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            t.alive = false;
            tweens.Remove(t);
        }

        private static void Update()
        {
            float dt = Time.deltaTime;
            foreach (var t in tweens.ToArray())
            {
                if (t.alive)
                {
                    t.Tick(dt);
                }
            }
        }
    }

    /// <summary>
    /// A tween is live from creation (autoplay) until it ends, is killed or completed. The start value is
    /// read when the delay is over; a tween ends once its time is within 1e-4 s of duration * loops.
    /// </summary>
    public abstract class Tween
    {
        private const float Epsilon = 1e-4f;
        internal bool alive = true;
        internal bool playing = true;
        internal object id;
        internal readonly object target;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool started;
        internal TweenCallback onComplete;
        internal readonly Action makeFrom;
        private readonly float duration;
        private readonly Action capture;
        private readonly Action<float> apply;
        private float elapsed;

        internal Tween(object target, float duration, Action capture, Action<float> apply, Action makeFrom)
        {
            this.target = target;
            this.duration = duration;
            this.capture = capture;
            this.apply = apply;
            this.makeFrom = makeFrom;
            DOTween.Add(this);
        }

        internal void Tick(float dt)
        {
            if (target is UnityEngine.Object o && o == null)
            {
                DOTween.Remove(this);
                return;
            }
            if (!playing)
            {
                return;
            }
            elapsed += dt;
            float position = elapsed - delay;
            if (position < -Epsilon)
            {
                return;
            }
            Begin();
            if (loops >= 0 && position >= duration * loops - Epsilon)
            {
                Finish();
                return;
            }
            int loop = duration > 0 ? (int)(position / duration) : 0;
            Apply(loop, duration > 0 ? (position - loop * duration) / duration : 1f);
        }

        /// <summary>Jumps to the final value and fires OnComplete; infinite loops are left running.</summary>
        internal void CompleteNow()
        {
            if (loops < 0)
            {
                return;
            }
            Begin();
            Finish();
        }

        private void Begin()
        {
            if (!started)
            {
                started = true;
                capture();
            }
        }

        private void Finish()
        {
            Apply(Math.Max(loops, 1) - 1, 1f);
            DOTween.Remove(this);
            onComplete?.Invoke();
        }

        private void Apply(int loop, float p)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                p = 1f - p;
            }
            apply(ease == Ease.Linear ? p : p * (2f - p));
        }
    }

    public sealed class Tweener : Tween
    {
        private Tweener(object target, float duration, Action capture, Action<float> apply, Action makeFrom)
            : base(target, duration, capture, apply, makeFrom)
        {
        }

        internal static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        internal static Tweener Make<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T from = default(T);
            T to = end;
            return new Tweener(target, duration, () => from = get(), t => set(lerp(from, to, t)), () =>
            {
                to = get();
                from = end;
                set(from);
            });
        }

        public Tweener SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            // Loops change here even on a started tween, unlike DOTween, where SetLoops has no
            // effect once the tween has started.
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tweener SetId(object id)
        {
            this.id = id;
            return this;
        }

        /// <summary>The target jumps to the given end value at once and tweens back to where it was.</summary>
        public Tweener From()
        {
            if (!started)
            {
                started = true;
                makeFrom();
            }
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }
    }

    /// <summary>Kill, Complete, Play and Pause do nothing on a null or dead tween.</summary>
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null && t.alive)
            {
                if (complete)
                {
                    t.CompleteNow();
                }
                DOTween.Remove(t);
            }
        }

        public static void Complete(this Tween t)
        {
            if (t != null && t.alive)
            {
                t.CompleteNow();
            }
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.alive)
            {
                t.playing = true;
            }
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.alive)
            {
                t.playing = false;
            }
            return t;
        }
    }
}
