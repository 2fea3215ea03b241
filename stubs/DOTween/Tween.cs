// Stand-in for DOTween (DG.Tweening): the tween objects, their settings chain (SetEase, SetDelay,
// OnUpdate, OnComplete), the Ease and RotateMode values the game names, and the hidden runner that
// advances every tween with the engine stand-in's frames. Not the real library.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>A callback without arguments, as OnUpdate and OnComplete take it.</summary>
    public delegate void TweenCallback();

    /// <summary>The easing curves the game names. A tween without SetEase runs linearly.</summary>
    public enum Ease
    {
        Linear,
        InOutBack,
    }

    /// <summary>How DOLocalRotate reads its end value.</summary>
    public enum RotateMode
    {
        /// <summary>The end value is added, as Euler angles around the world axes, to the rotation the
        /// tween starts from.</summary>
        WorldAxisAdd,
    }

    /// <summary>
    /// One running animation. After its delay it reads its start value, then each frame writes the
    /// value for the time run so far and calls OnUpdate; once delay plus duration have passed it writes
    /// exactly its end value, calls OnUpdate and then OnComplete once, and is dropped. A tween whose
    /// target object has been destroyed is dropped without further calls.
    /// </summary>
    public abstract class Tween
    {
        // Frame times are floats; a sum of them may land a hair short of the delay or duration.
        const float Epsilon = 1e-4f;

        internal readonly UnityEngine.Object target;
        internal readonly float duration;
        internal float delay;
        internal Ease ease = Ease.Linear;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;

        float elapsed;
        bool started;
        internal readonly int createdFrame;

        internal Tween(UnityEngine.Object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            createdFrame = Time.frameCount;
        }

        /// <summary>Reads the value the tween starts from.</summary>
        internal abstract void Begin();

        /// <summary>Writes the value at the eased fraction t (0 at the start, 1 at the end).</summary>
        internal abstract void Apply(float t);

        /// <summary>Writes exactly the end value.</summary>
        internal abstract void ApplyEnd();

        /// <summary>Advances the tween by dt seconds; true once it has finished or its target is gone.</summary>
        internal bool Tick(float dt)
        {
            if (target == null)
                return true;

            elapsed += dt;
            if (elapsed + Epsilon < delay)
                return false;

            if (!started)
            {
                started = true;
                Begin();
            }

            float run = elapsed - delay;
            bool done = duration <= 0f || run + Epsilon >= duration;
            if (done)
                ApplyEnd();
            else
                Apply(Evaluate(ease, run / duration));

            if (onUpdate != null)
                onUpdate();
            if (done && onComplete != null)
                onComplete();
            return done;
        }

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InOutBack:
                    {
                        // Backs off a little, runs past the end and settles on it.
                        const float s = 1.70158f * 1.525f;
                        t *= 2f;
                        if (t < 1f)
                            return 0.5f * (t * t * ((s + 1f) * t - s));
                        t -= 2f;
                        return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
                    }
                default:
                    return t;
            }
        }
    }

    /// <summary>A tween that drives one value of its target from a start to an end value.</summary>
    public abstract class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration) : base(target, duration)
        {
        }
    }

    /// <summary>A tweener over a value read and written through a getter and setter.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly T endValue;
        T startValue;

        internal ValueTweener(UnityEngine.Object target, Func<T> getter, Action<T> setter, Func<T, T, float, T> lerp, T endValue, float duration)
            : base(target, duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.lerp = lerp;
            this.endValue = endValue;
        }

        internal override void Begin()
        {
            startValue = getter();
        }

        internal override void Apply(float t)
        {
            setter(lerp(startValue, endValue, t));
        }

        internal override void ApplyEnd()
        {
            setter(endValue);
        }
    }

    /// <summary>The settings chain; each returns the tween it was called on.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>Seconds to wait before the tween reads its start value and begins.</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>Called after each step, the last one included.</summary>
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        /// <summary>Called once, after the end value is written.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    /// <summary>
    /// The hidden object whose Update advances every tween by Time.deltaTime. It is made with the first
    /// tween and made again when it is gone (a host reset destroys it, and the tweens it held with it).
    /// </summary>
    internal sealed class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;

        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideAndDontSave;
                UnityEngine.Object.DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenRunner>();
            }
            instance.tweens.Add(tween);
        }

        void Update()
        {
            if (tweens.Count == 0)
                return;

            float dt = Time.deltaTime;
            int frame = Time.frameCount;
            // Callbacks may start new tweens; those wait for the next frame.
            Tween[] running = tweens.ToArray();
            foreach (Tween tween in running)
            {
                // A tween made during this frame, before this Update, starts with the next frame.
                if (tween.createdFrame == frame)
                    continue;

                bool finished;
                try
                {
                    finished = tween.Tick(dt);
                }
                catch (Exception e)
                {
                    // As an exception in Update would be, it is logged; the tween is dropped.
                    Debug.LogException(e);
                    finished = true;
                }
                if (finished)
                    tweens.Remove(tween);
            }
        }
    }
}
