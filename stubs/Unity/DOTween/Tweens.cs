// Stand-in for DOTween (namespace DG.Tweening): the tween shortcuts the scripts call. Each tween
// advances with the engine's frames (UnityEngine.StandIn.Engine.Updaters, scaled time), sets its
// target's value each frame along DOTween's default ease (OutQuad), plays its loops (Restart or
// Yoyo) and calls OnComplete at the simulated time it ends; a tween with infinite loops (-1) never
// completes. A tween whose target has been destroyed is killed silently, as DOTween's safe mode does.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal float elapsed;
        internal bool started, playing = true, killed;
        internal TweenCallback onComplete;

        /// <summary>Called once, at the first update: the start value is read then, as DOTween does.</summary>
        internal abstract void Startup();
        /// <summary>Applies the value at progress p (0..1) of one loop; loop counts the loops already done.</summary>
        internal abstract void Apply(float p, int loop);

        internal bool TargetGone => target is UnityEngine.Object o && o == null;

        internal void Advance(float dt)
        {
            if (!started) { started = true; Startup(); }
            elapsed += dt;
            bool infinite = loops < 0;
            float total = duration * loops;
            bool done = !infinite && elapsed >= total - 1e-5f;
            if (done)
            {
                int last = Math.Max(loops - 1, 0);
                Apply(loopType == LoopType.Yoyo && last % 2 == 1 ? 0f : 1f, last);
                killed = true;
                TweenRunner.Call(onComplete);
                return;
            }
            if (duration <= 0f) { Apply(1f, 0); return; }
            int loop = (int)(elapsed / duration);
            float p = (elapsed - loop * duration) / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1f - p;
            Apply(p, loop);
        }
        /// <summary>
        /// Pause returns nothing in this stub, unlike DOTween, whose Pause extension returns the
        /// tween so calls can be chained.
        /// </summary>
        public void Pause() => playing = false;

        /// <summary>DOTween's default ease, Ease.OutQuad.</summary>
        internal static float Ease(float p) => -p * (p - 2f);
    }

    public abstract class Tweener : Tween { }

    /// <summary>A tween of one value between a start read at startup and an end value.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly T endValue;
        T startValue;

        internal ValueTweener(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.target = target; this.getter = getter; this.setter = setter; this.endValue = endValue; this.duration = duration; this.lerp = lerp;
        }
        internal override void Startup() => startValue = getter();
        internal override void Apply(float p, int loop) => setter(lerp(startValue, endValue, Ease(p)));
    }

    /// <summary>Shakes and punches: an offset around the value read at startup, back to it at the end.</summary>
    internal sealed class OffsetTweener : Tweener
    {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Func<float, Vector3> offset;
        Vector3 origin;

        internal OffsetTweener(object target, Func<Vector3> getter, Action<Vector3> setter, float duration, Func<float, Vector3> offset)
        {
            this.target = target; this.getter = getter; this.setter = setter; this.duration = duration; this.offset = offset;
        }
        internal override void Startup() => origin = getter();
        internal override void Apply(float p, int loop) => setter(origin + (p >= 1f ? Vector3.zero : offset(p)));
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
    }

    /// <summary>Keeps the live tweens and advances them once a frame.</summary>
    internal static class TweenRunner
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static int lastFrame;

        internal static T Add<T>(T tween) where T : Tween
        {
            // Engine.Reset clears its Updaters: subscribe again, exactly once.
            Engine.Updaters -= Tick;
            Engine.Updaters += Tick;
            if (Time.frameCount < lastFrame) tweens.Clear();
            lastFrame = Time.frameCount;
            tweens.Add(tween);
            return tween;
        }

        static void Tick(float scaled, float unscaled)
        {
            if (Time.frameCount < lastFrame) tweens.Clear();
            lastFrame = Time.frameCount;
            foreach (var t in tweens.ToArray())
            {
                if (t.killed) continue;
                if (t.TargetGone) { t.killed = true; continue; }
                if (!t.playing) continue;
                try { t.Advance(scaled); }
                catch (Exception e) { t.killed = true; Debug.LogException(e); }
            }
            tweens.RemoveAll(t => t.killed);
        }

        internal static int ForTarget(object target, Action<Tween> action)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (!t.killed && ReferenceEquals(t.target, target)) { action(t); n++; }
            return n;
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // Shakes draw their random directions from their own seeded generator, so the game's
        // UnityEngine.Random sequence is left as it was and every run is the same.
        static readonly System.Random shakeRandom = new System.Random(12345);

        internal static Func<float, Vector3> Shake(float duration, float strength, int vibrato, float randomness, bool fadeOut, bool flat)
        {
            int points = Math.Max(1, (int)(vibrato * duration));
            var offsets = new Vector3[points + 1];
            float angle = (float)(shakeRandom.NextDouble() * 360.0);
            for (int i = 0; i < points; i++)
            {
                float fade = fadeOut ? 1f - (float)i / points : 1f;
                float rad = angle * Mathf.Deg2Rad;
                offsets[i] = new Vector3(Mathf.Cos(rad), Mathf.Sin(rad), flat ? 0f : (float)(shakeRandom.NextDouble() * 2 - 1)) * (strength * fade);
                angle += 180f + (float)((shakeRandom.NextDouble() * 2 - 1) * randomness);
            }
            offsets[points] = Vector3.zero;
            return p =>
            {
                float x = p * points;
                int i = Math.Min((int)x, points - 1);
                return Vector3.Lerp(offsets[i], offsets[i + 1], x - i);
            };
        }

        /// <summary>A decaying swing around the start, vibrato half-swings over the duration.</summary>
        internal static Func<float, Vector3> Punch(Vector3 punch, int vibrato) =>
            p => punch * ((float)Math.Sin(p * Math.PI * Math.Max(1, vibrato)) * (1f - p));

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        internal static Color Lerp(Color a, Color b, float t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }

    /// <summary>The Transform shortcuts.</summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            TweenRunner.Add(new ValueTweener<Vector3>(target, () => target.localScale, v => target.localScale = v, endValue, duration, TweenRunner.Lerp));

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            TweenRunner.Add(new ValueTweener<Vector3>(target, () => target.localPosition, v => target.localPosition = snapping ? Round(v) : v, endValue, duration, TweenRunner.Lerp));

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true) =>
            TweenRunner.Add(new OffsetTweener(target, () => target.position, v => target.position = snapping ? Round(v) : v, duration,
                TweenRunner.Shake(duration, strength, vibrato, randomness, fadeOut, false)));

        /// <summary>
        /// The elasticity argument is ignored in this stub, so every punch swings the same way
        /// around its start; in DOTween, elasticity sets how far the bounce back goes past the
        /// start.
        /// </summary>
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false) =>
            TweenRunner.Add(new OffsetTweener(target, () => target.localPosition, v => target.localPosition = snapping ? Round(v) : v, duration,
                TweenRunner.Punch(punch, vibrato)));

        /// <summary>Pauses every tween on this target; returns how many.</summary>
        public static int DOPause(this Component target) => TweenRunner.ForTarget(target, t => t.Pause());

        internal static Vector3 Round(Vector3 v) => new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));
    }

    /// <summary>The UI shortcuts (DOTween's UI module).</summary>
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            TweenRunner.Add(new ValueTweener<float>(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration, Lerp));

        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            TweenRunner.Add(new ValueTweener<Color>(target, () => target.color, c => target.color = c, endValue, duration, TweenRunner.Lerp));

        public static Tweener DOFillAmount(this Image target, float endValue, float duration) =>
            TweenRunner.Add(new ValueTweener<float>(target, () => target.fillAmount, f => target.fillAmount = f, Mathf.Clamp01(endValue), duration, Lerp));

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            TweenRunner.Add(new ValueTweener<Vector2>(target, () => target.anchoredPosition, v => target.anchoredPosition = snapping ? (Vector2)ShortcutExtensions.Round(v) : v, endValue, duration,
                (a, b, t) => a + (b - a) * t));

        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength = 100f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true) =>
            TweenRunner.Add(new OffsetTweener(target, () => target.anchoredPosition, v => target.anchoredPosition = snapping ? (Vector2)ShortcutExtensions.Round(v) : (Vector2)v, duration,
                TweenRunner.Shake(duration, strength, vibrato, randomness, fadeOut, true)));

        static float Lerp(float a, float b, float t) => a + (b - a) * t;
    }
}
