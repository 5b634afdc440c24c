// Replacement for DOTween (DG.Tweening): linear tweens driven by one hidden GameObject.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal bool started, done, nested;
        internal readonly bool unscaled;
        internal Component target;
        internal TweenCallback onComplete;

        protected Tween()
        {
            unscaled = DOTween.defaultTimeScaleIndependent;
            DOTween.Add(this);
        }

        protected abstract void Begin();
        protected abstract void Run(float time);

        internal void SetTime(float time)
        {
            if (done) return;
            if (target is UnityEngine.Object o && o == null) { done = true; return; }
            if (!started) { started = true; Begin(); }
            elapsed = Math.Min(time, duration);
            Run(elapsed);
            if (elapsed < duration) return;
            done = true;
            onComplete?.Invoke();
        }

        public Tween Play() => this;
    }

    public class Tweener : Tween
    {
        private readonly Action begin;
        private readonly Action<float> apply;

        internal Tweener(Component target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = Math.Max(0f, duration);
            this.begin = begin;
            this.apply = apply;
        }

        protected override void Begin() => begin();
        /// <summary>
        /// Progress goes straight from 0 to 1 with no easing; DOTween eases every tween by its
        /// default, OutQuad, unless SetEase picks another.
        /// </summary>
        protected override void Run(float time) => apply(duration > 0f ? time / duration : 1f);
    }

    public class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> children = new List<KeyValuePair<float, Tween>>();

        public Sequence Append(Tween t) => Insert(duration, t);

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.Remove(t);
            t.nested = true;
            children.Add(new KeyValuePair<float, Tween>(atPosition, t));
            duration = Math.Max(duration, atPosition + t.duration);
            return this;
        }

        protected override void Begin() { }

        protected override void Run(float time)
        {
            foreach (var c in children)
                if (time >= c.Key) c.Value.SetTime(time - c.Key);
        }
    }

    public static class DOTween
    {
        public static bool defaultTimeScaleIndependent;
        private static List<Tween> tweens = new List<Tween>();
        private static GameObject driver;

        /// <summary>
        /// The recycling argument is dropped; the only setup is the hidden driver object that ticks
        /// tweens, whereas DOTween's Init applies the recycling choice it is given.
        /// </summary>
        public static void Init(bool? recycleAllByDefault = null) => EnsureDriver();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(null, duration, () => from = getter(), p => setter(from + (endValue - from) * p));
        }

        public static Sequence Sequence() => new Sequence();

        private static void EnsureDriver()
        {
            if (driver != null) return;
            if ((object)driver != null) tweens = new List<Tween>();
            driver = new GameObject("[DOTween]");
            driver.hideFlags = HideFlags.HideAndDontSave;
            UnityEngine.Object.DontDestroyOnLoad(driver);
            driver.AddComponent<DOTweenDriver>();
        }

        internal static void Add(Tween t)
        {
            EnsureDriver();
            tweens.Add(t);
        }

        internal static void Remove(Tween t) => tweens.Remove(t);

        internal static void Tick()
        {
            foreach (Tween t in tweens.ToArray())
                if (!t.done && !t.nested)
                    t.SetTime(t.elapsed + (t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime));
            tweens.RemoveAll(t => t.done);
        }

        internal static int ForTarget(Component target, bool complete)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.done || !ReferenceEquals(t.target, target)) continue;
                n++;
                if (complete) t.SetTime(t.duration);
                t.done = true;
            }
            tweens.RemoveAll(t => t.done);
            return n;
        }
    }

    internal sealed class DOTweenDriver : MonoBehaviour
    {
        private void Update() => DOTween.Tick();
    }

    public static class DOTweenExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Tweener DOFade(this Graphic target, float endAlpha, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.color.a, p =>
            {
                Color c = target.color;
                c.a = from + (endAlpha - from) * p;
                target.color = c;
            });
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color from = default(Color);
            return new Tweener(target, duration, () => from = target.color, p =>
            {
                Color c = from;
                c.r += (endValue.r - from.r) * p;
                c.g += (endValue.g - from.g) * p;
                c.b += (endValue.b - from.b) * p;
                c.a += (endValue.a - from.a) * p;
                target.color = c;
            });
        }

        public static void Complete(this Tween t) => t.SetTime(t.duration);

        public static int DOKill(this Component target) => DOTween.ForTarget(target, false);
        public static int DOComplete(this Component target) => DOTween.ForTarget(target, true);
    }
}
