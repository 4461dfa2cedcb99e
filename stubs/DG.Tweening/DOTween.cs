// Stand-in for DOTween (DG.Tweening): the tweens the scripts start really move their value over
// frames. Each advances once a frame (on EngineHost.Ticked) by Time.deltaTime, or by
// Time.unscaledDeltaTime after SetUpdate(true), with DOTween's default ease (OutQuad). The start
// value is read on the tween's first frame, as DOTween does. As in DOTween's safe mode, a tween
// stops when its target object is destroyed or when its getter or setter throws.
// A test sees a tween at work through the value it moves; DOTween.TotalPlayingTweens() tells
// whether any is still running.
using System;
using System.Collections.Generic;
using DG.Tweening.Core.Easing;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum RotateMode { Fast }

    public class Tweener
    {
        readonly Object target;
        readonly bool hasTarget;
        readonly float duration;
        readonly Func<Action<float>> startup;
        Action<float> apply;
        float elapsed;
        internal bool isIndependentUpdate;

        internal Tweener(Object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            hasTarget = !ReferenceEquals(target, null);
            this.duration = duration;
            this.startup = startup;
        }

        /// <summary>Moves the tween one frame on; false once it is complete or killed.</summary>
        internal bool Step()
        {
            if (hasTarget && target == null) return false;
            try
            {
                if (apply == null) apply = startup();
                elapsed += isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
                apply(EaseManager.Evaluate(elapsed, duration));
                return elapsed < duration;
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: a tween's target or field is missing, the tween was killed (" + e.Message + ")");
                return false;
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => Start(null, duration, () =>
            {
                float from = getter();
                return e => setter(Lerp(from, endValue, e));
            });

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => Start(null, duration, () =>
            {
                Vector3 from = getter();
                return e => setter(Lerp(from, endValue, e));
            });

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
            => Start(null, duration, () => e => setter(Lerp(startValue, endValue, e)));

        public static int TotalPlayingTweens() => tweens.Count;

        /// <summary>Adds a tween; startup runs on its first frame, reads the start value and returns
        /// the function that applies an eased position (0..1).</summary>
        internal static Tweener Start(Object target, float duration, Func<Action<float>> startup)
        {
            var tween = new Tweener(target, duration, startup);
            tweens.Add(tween);
            // EngineHost.Reset clears Ticked; removing first keeps a single subscription.
            EngineHost.Ticked -= Tick;
            EngineHost.Ticked += Tick;
            return tween;
        }

        static void Tick()
        {
            foreach (var tween in tweens.ToArray())
                if (!tween.Step()) tweens.Remove(tween);
        }

        internal static float Lerp(float from, float to, float e) => e >= 1f ? to : from + (to - from) * e;
        internal static Vector3 Lerp(Vector3 from, Vector3 to, float e) => e >= 1f ? to : from + (to - from) * e;
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>true: the tween runs on unscaled time, so it moves while Time.timeScale is 0.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tweener
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }
    }
}
