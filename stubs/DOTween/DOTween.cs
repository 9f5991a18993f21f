// Stand-in for DOTween (DG.Tweening): tweens and sequences that the engine's frame loop advances.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad, InOutQuart, InOutExpo, Flash }
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;
        public static bool useSafeMode = true;
        internal static readonly List<Tween> Active = new List<Tween>();

        /// <summary>
        /// Here recycleAllByDefault is ignored, logBehaviour is only logged, and nothing is
        /// returned. DOTween's Init applies both and returns a settings object for chaining, such
        /// as SetCapacity.
        /// </summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            if (useSafeMode.HasValue) DOTween.useSafeMode = useSafeMode.Value;
            Debug.Log($"DOTween: initialised (safe mode {DOTween.useSafeMode}, log {logBehaviour})");
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Tweener.Make(null, getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration) =>
            To(() => getter().a, a => { var c = getter(); c.a = a; setter(c); }, endValue, duration);

        public static DG.Tweening.Sequence Sequence()
        {
            var s = new DG.Tweening.Sequence();
            Active.Add(s);
            return s;
        }

        public static int KillAll(bool complete = false)
        {
            var all = Active.ToArray();
            Active.Clear();
            foreach (var t in all) t.Kill(complete);
            return all.Length;
        }

        /// <summary>Called by the engine once per frame: advances every playing tween.</summary>
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            // Every live tween is advanced here, whereas DOTween's ManualUpdate moves only tweens
            // set to UpdateType.Manual.
            foreach (var t in Active.ToArray())
                if (!t.killed) t.Step(t.independent ? unscaledDeltaTime : deltaTime);
            Active.RemoveAll(t => t.killed);
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.InOutQuart: return t < 0.5f ? 8 * t * t * t * t : 1 - 8 * (float)Math.Pow(1 - t, 4);
                case Ease.InOutExpo:
                    if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
                    return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : (2 - (float)Math.Pow(2, 10 - 20 * t)) / 2;
                case Ease.Flash:
                    // Three strokes (up, down, up): the value flashes to the end, back, and settles on the end.
                    int k = Math.Min((int)(t * 3), 2);
                    float u = t * 3 - k;
                    return k == 1 ? 1 - u : u;
                default: return t;
            }
        }
    }

    public abstract class Tween
    {
        internal object target;
        internal TweenCallback onComplete;
        internal Ease ease;
        internal bool independent, started, completed, killed, nested;
        internal float duration, elapsed;
        int _runs;

        internal bool TargetGone => DOTween.useSafeMode && target is UnityEngine.Object o && (o == null || o is Component c && c.gameObject == null);
        internal abstract void Begin();
        internal abstract void Goto(float time, bool callbacks);
        internal virtual void Rewind() => completed = false;
        internal float Eased(float time) => duration <= 0 ? 1 : DOTween.Evaluate(ease, Math.Min(time / duration, 1));

        internal void Step(float dt)
        {
            if (TargetGone) { killed = true; return; }
            try
            {
                if (!started) { started = true; Begin(); }
                elapsed = elapsed + dt > duration - 1e-5f ? duration : elapsed + dt;
                Goto(elapsed, true);
            }
            catch (Exception e)
            {
                killed = true;
                if (!DOTween.useSafeMode) Debug.LogException(e);
                return;
            }
            if (elapsed >= duration) Finish(true);
        }

        internal void Finish(bool callback)
        {
            completed = true;
            int run = _runs;
            if (callback && onComplete != null) Engine.Guard(() => onComplete());
            if (run == _runs && !nested) killed = true;
        }

        public void Kill(bool complete = false)
        {
            if (complete) Complete();
            killed = true;
        }

        public void Complete(bool withCallbacks = false)
        {
            if (killed || completed) return;
            if (!started) { started = true; Begin(); }
            elapsed = duration;
            Goto(duration, withCallbacks);
            Finish(true);
        }

        /// <summary>
        /// includeDelay is ignored because this stub has no delays, while DOTween can restart a
        /// tween with or without its delay.
        /// </summary>
        public void Restart(bool includeDelay = true)
        {
            if (killed) return;
            _runs++;
            if (!started) { started = true; Begin(); }
            elapsed = 0;
            Goto(0, false);
            Rewind();
        }
    }

    public sealed class Tweener : Tween
    {
        Action _begin;
        Action<float> _apply;

        internal static Tweener Make<T>(object target, DOGetter<T> get, DOSetter<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            var tw = new Tweener { target = target, duration = duration, ease = DOTween.defaultEaseType };
            T start = default;
            tw._begin = () => start = get();
            tw._apply = f => set(lerp(start, end, f));
            DOTween.Active.Add(tw);
            return tw;
        }

        internal override void Begin() => _begin();
        internal override void Goto(float time, bool callbacks) => _apply(Eased(time));
    }

    public sealed class Sequence : Tween
    {
        class Item { public float at; public Tween tween; public TweenCallback call; public bool fired; }
        readonly List<Item> _items = new List<Item>();
        float _lastStart;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t)
        {
            _lastStart = duration;
            return Insert(duration, t);
        }

        public Sequence Join(Tween t) => Insert(_lastStart, t);

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            _items.Add(new Item { at = duration, call = callback });
            return this;
        }

        Sequence Insert(float at, Tween t)
        {
            DOTween.Active.Remove(t);
            t.nested = true;
            _items.Add(new Item { at = at, tween = t });
            duration = Math.Max(duration, at + t.duration);
            return this;
        }

        internal override void Begin() { }

        internal override void Rewind()
        {
            base.Rewind();
            foreach (var i in _items)
            {
                i.fired = false;
                i.tween?.Rewind();
            }
        }

        internal override void Goto(float time, bool callbacks)
        {
            float pos = duration * Eased(time);
            foreach (var i in _items)
            {
                var t = i.tween;
                if (t == null)
                {
                    if (i.fired || pos < i.at) continue;
                    i.fired = true;
                    if (callbacks) Engine.Guard(() => i.call());
                    continue;
                }
                if ((pos < i.at && !t.started) || t.TargetGone) continue;
                if (!t.started) { t.started = true; t.Begin(); }
                t.elapsed = Math.Clamp(pos - i.at, 0, t.duration);
                t.Goto(t.elapsed, callbacks);
                if (t.elapsed >= t.duration && !t.completed) t.Finish(callbacks);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independent = isIndependentUpdate; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        /// <summary>
        /// Play returns the tween untouched; in DOTween it starts or resumes a paused tween, but
        /// nothing can be paused here.
        /// </summary>
        public static T Play<T>(this T t) where T : Tween => t;
    }

    public static class ShortcutExtensions
    {
        static Vector3 V3(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        static float F(float a, float b, float t) => a + (b - a) * t;

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            Tweener.Make(target, () => target.position, v => target.position = v, endValue, duration, V3);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            Tweener.Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, V3);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Tweener.Make(target, () => target.localScale, v => target.localScale = v, endValue, duration, V3);

        public static Tweener DOScaleX(this Transform target, float endValue, float duration) =>
            Tweener.Make(target, () => target.localScale.x, x => { var s = target.localScale; s.x = x; target.localScale = s; }, endValue, duration, F);

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            Tweener.Make(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration, F);

        public static Tweener DOFillAmount(this Image target, float endValue, float duration) =>
            Tweener.Make(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration, F);

        /// <summary>Shakes the camera in its XY plane around where it stands when the shake starts, ending back there.</summary>
        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            var points = new Vector3[n + 1];
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 1; i < n; i++)
            {
                angle += 180 + UnityEngine.Random.Range(-randomness, randomness);
                float r = strength * (fadeOut ? 1 - (float)i / n : 1);
                points[i] = new Vector3((float)Math.Cos(angle * Math.PI / 180) * r, (float)Math.Sin(angle * Math.PI / 180) * r, 0);
            }
            var tw = Tweener.Make(target, () => target.transform.position, p => target.transform.position = p, Vector3.zero, duration,
                (start, _, f) => { float x = f * n; int k = Math.Min((int)x, n - 1); return start + V3(points[k], points[k + 1], x - k); });
            tw.ease = Ease.Linear;
            return tw;
        }
    }
}
