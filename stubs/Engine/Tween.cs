// Stand-in for the DOTween plug-in (not the game): the shortcuts the game calls. A tween starts
// after its delay from the value it finds then, moves linearly (the ease is kept, not applied)
// over its duration, loops as asked, then calls OnComplete. The engine loop drives it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, InQuad, OutQuad }
    public enum LoopType { Restart, Yoyo }
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal Func<float> getter;
        internal Action<float> setter;
        internal float endValue, startValue, duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool started, killed;
        internal TweenCallback onComplete;

        /// <summary>Moves the tween on; false once it is over.</summary>
        internal bool Update(float dt)
        {
            if (killed || target == null) return false;
            elapsed += dt;
            if (elapsed < delay) return true;
            if (!started) { startValue = getter(); started = true; }
            float t = elapsed - delay;
            if (duration <= 0f || (loops >= 0 && t >= duration * loops))
            {
                bool back = loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0;
                setter(back ? startValue : endValue);
                killed = true;
                if (onComplete != null) onComplete();
                return false;
            }
            int cycle = (int)(t / duration);
            float k = (t - cycle * duration) / duration;
            if (loopType == LoopType.Yoyo && cycle % 2 == 1) k = 1f - k;
            setter(startValue + (endValue - startValue) * k);
            return true;
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Add(UnityEngine.Object target, Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            Tweener t = new Tweener { target = target, getter = getter, setter = setter, endValue = endValue, duration = duration };
            tweens.Add(t);
            return t;
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                bool alive;
                try { alive = t.Update(dt); }
                catch (Exception e) { Debug.LogException(e); alive = false; }
                if (!alive) tweens.Remove(t);
            }
        }

        internal static int Kill(object target)
        {
            int n = 0;
            foreach (Tween t in tweens)
                if (!t.killed && t.target == (object)target) { t.killed = true; n++; }
            tweens.RemoveAll(t => t.killed);
            return n;
        }

        internal static void KillAll() { tweens.Clear(); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.Add(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration);
        }

        /// <summary>Kills the tweens on the target without completing them.</summary>
        public static int DOKill(this Component target) { return DOTween.Kill(target); }
    }
}
