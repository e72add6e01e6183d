// Stand-in for DOTween (DG.Tweening), written for this project from the game's calls, not from
// DOTween's code: tweens and sequences that move values over game time with linear easing, fire
// their callbacks when they start and end, loop (Restart, Yoyo, Incremental, -1 for ever), and
// are dropped when their target is destroyed. A hidden object's Update drives them each frame.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        T startValue, endValue;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, UnityEngine.Object target)
        {
            this.getter = getter; this.setter = setter; this.endValue = endValue; this.duration = duration; this.lerp = lerp;
            this.target = target; hasTarget = target != null;
        }

        internal override void MakeFrom()
        {
            isFrom = true;
            startValue = endValue;
            endValue = getter();
            setter(startValue);
        }

        internal override void Startup() { if (!isFrom) startValue = getter(); }

        internal override void Apply(float t, int loop)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
            if (loopType == LoopType.Incremental) t += loop;
            setter(lerp(startValue, endValue, t));
        }
    }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Linear, OutCirc, OutElastic, OutBack, OutBounce }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast }
    public enum ScrambleMode { None }

    public abstract class Tween
    {
        internal float delay, duration, position;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onStart, onComplete;
        internal UnityEngine.Object target;
        internal bool hasTarget, isFrom, startupDone, started, completed, killed, playing = true;
        internal Sequence parent;

        protected Tween() { DOTween.Add(this); }

        internal bool Endless => loops < 0;
        internal float FullDuration => Endless ? float.PositiveInfinity : delay + duration * Math.Max(loops, 1);

        internal virtual void MakeFrom() { }
        internal abstract void Startup();
        internal abstract void Apply(float t, int loop);

        /// <summary>Puts the tween at a time from its creation, delay included, firing what it passes.</summary>
        internal virtual void GotoPosition(float pos)
        {
            if (killed) return;
            if (hasTarget && target == null) { killed = true; return; }
            position = pos;
            if (pos < delay) return;
            if (!startupDone) { startupDone = true; Startup(); }
            if (!started) { started = true; onStart?.Invoke(); }
            float t = pos - delay;
            int count = Math.Max(loops, 1);
            if (!Endless && t >= duration * count)
            {
                Apply(1, count - 1);
                if (!completed) { completed = true; onComplete?.Invoke(); if (parent == null) killed = true; }
                return;
            }
            int loop = duration > 0 ? (int)(t / duration) : 0;
            Apply(duration > 0 ? (t - loop * duration) / duration : 1, loop);
        }

        internal virtual void RewindValues()
        {
            if (startupDone) Apply(0, 0);
            position = 0; completed = false;
        }

        public Tween Play() { if (!killed) playing = true; return this; }
        /// <summary>
        /// The complete flag is ignored, so the tween just stops where it is; DOTween's Kill(true)
        /// first jumps the tween to its end and fires its OnComplete.
        /// </summary>
        public void Kill(bool complete = false) => killed = true;
        /// <summary>
        /// includeDelay is ignored here; in DOTween it decides whether the rewound tween waits out
        /// its delay again.
        /// </summary>
        public void Rewind(bool includeDelay = true) { RewindValues(); playing = false; }
        public void Goto(float to, bool andPlay = false) { GotoPosition(to); playing = andPlay; }
    }

    public abstract class Tweener : Tween { }

    public sealed class Sequence : Tween
    {
        readonly List<(float start, Tween tween)> children = new List<(float, Tween)>();
        float lastStart;
        int currentLoop;

        internal Sequence() { }

        public Sequence Append(Tween t) => Insert(duration, t);
        public Sequence Join(Tween t) => Insert(lastStart, t);

        Sequence Insert(float atPosition, Tween t)
        {
            t.parent = this;
            children.Add((atPosition, t));
            lastStart = atPosition;
            // A child with endless loops makes the whole Sequence endless here; DOTween does not
            // allow endless loops inside a Sequence and changes them to 1.
            duration = Math.Max(duration, atPosition + t.FullDuration);
            return this;
        }

        internal override void Startup() { }
        internal override void Apply(float t, int loop) { }

        internal override void GotoPosition(float pos)
        {
            if (killed) return;
            position = pos;
            if (pos < delay) return;
            if (!started) { started = true; onStart?.Invoke(); }
            float t = pos - delay;
            int count = Math.Max(loops, 1);
            bool finished = !Endless && t >= duration * count;
            int loop = finished ? count - 1 : duration > 0 ? (int)(t / duration) : 0;
            float local = finished ? duration : t - loop * duration;
            if (loop != currentLoop)
            {
                currentLoop = loop;
                for (int i = children.Count - 1; i >= 0; i--) children[i].tween.RewindValues();
            }
            foreach (var (start, child) in children.ToList())
                if (local >= start) Engine.Guard(() => child.GotoPosition(local - start));
            if (finished && !completed) { completed = true; onComplete?.Invoke(); if (parent == null) killed = true; }
        }

        internal override void RewindValues()
        {
            for (int i = children.Count - 1; i >= 0; i--) children[i].tween.RewindValues();
            position = 0; completed = false; currentLoop = 0;
        }
    }

    /// <summary>The hidden object whose Update moves every tween by the frame's game time.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Update(Time.deltaTime);
    }

    public static class DOTween
    {
        static List<Tween> active = new List<Tween>();
        static DOTweenComponent runner;

        static DOTween() { Engine.Resetting += () => { active = new List<Tween>(); runner = null; }; }

        internal static void Add(Tween t)
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                runner = go.AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            active.Add(t);
        }

        internal static void Update(float deltaTime)
        {
            foreach (var t in active.ToList())
            {
                if (t.parent == null && t.playing && !t.killed) Engine.Guard(() => t.GotoPosition(t.position + deltaTime));
                if (t.killed || t.parent != null) active.Remove(t);
            }
        }

        public static Sequence Sequence() => new Sequence();

        public static TweenerCore<float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            new TweenerCore<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, null);
        public static TweenerCore<Color> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) =>
            new TweenerCore<Color>(getter, setter, endValue, duration, LerpColor, null);

        /// <summary>Jumps every finite tween to its end, firing its callbacks; endless loops go on.</summary>
        public static void CompleteAll()
        {
            foreach (var t in active.ToList().Where(t => t.parent == null && !t.killed && !t.Endless))
                Engine.Guard(() => t.GotoPosition(t.FullDuration));
        }

        internal static Color LerpColor(Color a, Color b, float t) =>
            new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        internal static Vector3 LerpVector(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        internal static float LerpFloat(float a, float b, float t) => a + (b - a) * t;
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// The ease is ignored, so every tween here moves linearly; DOTween reshapes the progress
        /// with the chosen curve, and its default ease is OutQuad, not Linear.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween => t;
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        /// <summary>Sets the target to the given value at once and tweens back to where it was.</summary>
        public static T From<T>(this T t) where T : Tweener { t.MakeFrom(); return t; }
    }

    public static class ShortcutExtensions
    {
        static TweenerCore<Vector3> Vector(DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 end, float d, UnityEngine.Object target) =>
            new TweenerCore<Vector3>(g, s, end, d, DOTween.LerpVector, target);
        static TweenerCore<float> Float(DOGetter<float> g, DOSetter<float> s, float end, float d, UnityEngine.Object target) =>
            new TweenerCore<float>(g, s, end, d, DOTween.LerpFloat, target);
        static TweenerCore<Color> Colour(DOGetter<Color> g, DOSetter<Color> s, Color end, float d, UnityEngine.Object target) =>
            new TweenerCore<Color>(g, s, end, d, DOTween.LerpColor, target);

        /// <summary>
        /// snapping is ignored in these shortcuts; DOTween rounds the tweened values to whole
        /// numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 end, float d, bool snapping = false) => Vector(() => t.position, v => t.position = v, end, d, t);
        public static Tweener DOLocalMove(this Transform t, Vector3 end, float d, bool snapping = false) => Vector(() => t.localPosition, v => t.localPosition = v, end, d, t);
        public static Tweener DOLocalMoveX(this Transform t, float end, float d, bool snapping = false) =>
            Float(() => t.localPosition.x, v => t.localPosition = new Vector3(v, t.localPosition.y, t.localPosition.z), end, d, t);
        public static Tweener DOLocalMoveY(this Transform t, float end, float d, bool snapping = false) =>
            Float(() => t.localPosition.y, v => t.localPosition = new Vector3(t.localPosition.x, v, t.localPosition.z), end, d, t);
        public static Tweener DOScale(this Transform t, float end, float d) => t.DOScale(Vector3.one * end, d);
        public static Tweener DOScale(this Transform t, Vector3 end, float d) => Vector(() => t.localScale, v => t.localScale = v, end, d, t);
        public static Tweener DOScaleX(this Transform t, float end, float d) =>
            Float(() => t.localScale.x, v => t.localScale = new Vector3(v, t.localScale.y, t.localScale.z), end, d, t);
        /// <summary>
        /// Euler angles are lerped axis by axis, so going from 350 to 10 degrees turns 340 degrees
        /// backwards; DOTween's RotateMode.Fast turns the short way.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 end, float d, RotateMode mode = RotateMode.Fast) => Vector(() => t.eulerAngles, v => t.eulerAngles = v, end, d, t);
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float d, RotateMode mode = RotateMode.Fast) => Vector(() => t.localEulerAngles, v => t.localEulerAngles = v, end, d, t);

        public static Tweener DOColor(this Graphic g, Color end, float d) => Colour(() => g.color, v => g.color = v, end, d, g);
        public static Tweener DOFade(this Graphic g, float end, float d) => Float(() => g.color.a, v => g.color = Alpha(g.color, v), end, d, g);
        public static Tweener DOColor(this SpriteRenderer r, Color end, float d) => Colour(() => r.color, v => r.color = v, end, d, r);
        public static Tweener DOFade(this SpriteRenderer r, float end, float d) => Float(() => r.color.a, v => r.color = Alpha(r.color, v), end, d, r);
        public static Tweener DOFade(this CanvasGroup g, float end, float d) => Float(() => g.alpha, v => g.alpha = v, end, d, g);

        /// <summary>Writes the new text over the old one letter by letter.</summary>
        public static Tweener DOText(this Text text, string end, float d, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            string start = null;
            return new TweenerCore<string>(() => start ??= text.text, v => text.text = v, end, d, (a, b, t) =>
            {
                int shown = (int)Math.Round(b.Length * Math.Min(Math.Max(t, 0), 1));
                return shown == b.Length ? b : b.Substring(0, shown) + (a.Length > shown ? a.Substring(shown) : "");
            }, text);
        }

        static Color Alpha(Color c, float a) => new Color(c.r, c.g, c.b, a);
    }
}
