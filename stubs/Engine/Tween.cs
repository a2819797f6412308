// Stand-in for the DOTween plug-in (not the game): the shortcuts the game calls. A tween starts
// after its delay from the value it finds then, moves linearly (the ease is not applied) over its
// duration, loops back and forth as asked, then calls OnComplete. The engine loop drives it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, InQuad, OutQuad }
    public enum LoopType { Yoyo }
    public delegate void TweenCallback();

    public class Tweener
    {
        internal UnityEngine.Object target;
        internal Func<float> getter;
        internal Action<float> setter;
        internal float endValue, startValue, duration, delay, elapsed;
        internal int loops = 1;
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
            if (loops >= 0 && t >= duration * loops)
            {
                setter(loops % 2 == 0 ? startValue : endValue);
                killed = true;
                if (onComplete != null) onComplete();
                return false;
            }
            int cycle = (int)(t / duration);
            float k = (t - cycle * duration) / duration;
            if (cycle % 2 == 1) k = 1f - k;
            setter(startValue + (endValue - startValue) * k);
            return true;
        }
    }

    public static class DOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();

        internal static Tweener Add(UnityEngine.Object target, Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            Tweener t = new Tweener { target = target, getter = getter, setter = setter, endValue = endValue, duration = duration };
            tweens.Add(t);
            return t;
        }

        internal static void Update(float dt)
        {
            foreach (Tweener t in tweens.ToArray())
            {
                bool alive;
                try { alive = t.Update(dt); }
                catch (Exception e) { Debug.LogException(e); alive = false; }
                if (!alive) tweens.Remove(t);
            }
        }

        internal static void Kill(object target)
        {
            foreach (Tweener t in tweens)
                if (t.target == (object)target) t.killed = true;
            tweens.RemoveAll(t => t.killed);
        }

        internal static void KillAll() { tweens.Clear(); }
    }

    public static class TweenSettingsExtensions
    {
        public static Tweener SetLoops(this Tweener t, int loops, LoopType loopType) { t.loops = loops; return t; }
        public static Tweener SetEase(this Tweener t, Ease ease) { return t; }
        public static Tweener SetDelay(this Tweener t, float delay) { t.delay = delay; return t; }
        public static Tweener OnComplete(this Tweener t, TweenCallback action) { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.Add(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            // The snapping argument is ignored here, while DOTween rounds the moved values to
            // whole numbers when it is true.
            return DOTween.Add(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration);
        }

        /// <summary>Kills the tweens on the target without completing them.</summary>
        public static void DOKill(this Component target) { DOTween.Kill(target); }
    }
}
