// Stand-in for GoKitLite, the tween library that the game's menus use, which no registry serves.
// GoKitLite.instance is made on first use as a component on its own GameObject, so the frame loop
// ticks it. Each tween moves a transform from where it is to its target over Time.deltaTime,
// after its delay, with an ease (null for linear), and then calls its completion handler.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31.GoKitLite
{
    public class GoKitLite : MonoBehaviour
    {
        private static GoKitLite _instance;
        private readonly List<Tween> tweens = new List<Tween>();

        public static GoKitLite instance
        {
            get
            {
                if (_instance == null)
                    _instance = new GameObject("GoKitLite").AddComponent<GoKitLite>();
                return _instance;
            }
        }

        public Tween localPositionTo(Transform transform, float duration, Vector3 target, float delay, Func<float, float> ease, bool isRelative) =>
            add(new Tween(transform, duration, delay, ease, transform.localPosition, target, isRelative, v => transform.localPosition = v));

        public Tween rotationTo(Transform transform, float duration, Vector3 target, float delay, Func<float, float> ease, bool isRelative) =>
            add(new Tween(transform, duration, delay, ease, transform.localEulerAngles, target, isRelative, v => transform.localEulerAngles = v));

        public Tween scaleTo(Transform transform, float duration, Vector3 target, float delay, Func<float, float> ease, bool isRelative) =>
            add(new Tween(transform, duration, delay, ease, transform.localScale, target, isRelative, v => transform.localScale = v));

        /// <summary>true puts each tween at its end and calls its handler; false leaves each where it is.</summary>
        public void stopAllTweens(bool bringToCompletion)
        {
            Tween[] stopped = tweens.ToArray();
            tweens.Clear();
            if (bringToCompletion)
                foreach (Tween tween in stopped)
                    tween.tick(float.MaxValue);
        }

        private Tween add(Tween tween)
        {
            tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            foreach (Tween tween in tweens.ToArray())
                if (tween.tick(Time.deltaTime))
                    tweens.Remove(tween);
        }

        public class Tween
        {
            private readonly Transform transform;
            private readonly float duration, delay;
            private readonly Func<float, float> ease;
            private readonly Vector3 start, end;
            private readonly Action<Vector3> apply;
            private Action<Transform> completionHandler;
            private float elapsed;

            internal Tween(Transform transform, float duration, float delay, Func<float, float> ease, Vector3 start, Vector3 target, bool isRelative, Action<Vector3> apply)
            {
                this.transform = transform;
                this.duration = duration;
                this.delay = delay;
                this.ease = ease ?? GoKitLiteEasing.Linear.EaseNone;
                this.start = start;
                end = isRelative ? start + target : target;
                this.apply = apply;
            }

            public Tween setCompletionHandler(Action<Transform> handler)
            {
                completionHandler = handler;
                return this;
            }

            // Returns true once the tween has ended.
            internal bool tick(float deltaTime)
            {
                elapsed += deltaTime;
                if (elapsed < delay)
                    return false;
                float progress = Math.Min((elapsed - delay) / duration, 1);
                apply(start + (end - start) * ease(progress));
                if (progress < 1)
                    return false;
                completionHandler?.Invoke(transform);
                return true;
            }
        }
    }

    /// <summary>Eases: progress 0..1 in, eased progress out.</summary>
    public static class GoKitLiteEasing
    {
        private const float BACK = 1.70158f;

        public static class Linear
        {
            public static float EaseNone(float t) => t;
        }

        public static class Back
        {
            public static float EaseIn(float t) => t * t * ((BACK + 1) * t - BACK);
            public static float EaseOut(float t) => 1 - EaseIn(1 - t);
        }
    }
}
