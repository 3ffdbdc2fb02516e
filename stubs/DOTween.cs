// Stand-in for DOTween (DG.Tweening): sequences and a colour-alpha tweener with ease and loops. A
// hidden updater behaviour advances the tweens each frame, and they really change the value.
namespace DG.Tweening.Core
{
    using UnityEngine;

    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public sealed class TweenerCore<T> : Tween
    {
        readonly DOGetter<Color> m_Getter;
        readonly DOSetter<Color> m_Setter;
        readonly float m_End, m_Duration;
        float m_Start, m_Elapsed;
        bool m_Begun;

        internal TweenerCore(DOGetter<Color> getter, DOSetter<Color> setter, float endAlpha, float duration)
        {
            m_Getter = getter;
            m_Setter = setter;
            m_End = endAlpha;
            m_Duration = duration;
        }

        // The start value is read at the first update.
        internal override void Advance(float deltaTime)
        {
            if (!m_Begun) { m_Begun = true; m_Start = m_Getter().a; }
            m_Elapsed += deltaTime;
            float t;
            if (m_Elapsed >= m_Duration * loops)
            {
                t = loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f;
                complete = true;
            }
            else
            {
                int loop = (int)(m_Elapsed / m_Duration);
                t = (m_Elapsed - loop * m_Duration) / m_Duration;
                if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
            }
            if (ease == Ease.InQuad) t *= t;
            Color c = m_Getter();
            c.a = m_Start + (m_End - m_Start) * t;
            m_Setter(c);
        }
    }
}

namespace DG.Tweening
{
    using System.Collections.Generic;
    using DG.Tweening.Core;
    using UnityEngine;

    public enum Ease { Linear, InQuad }
    public enum LoopType { Restart, Yoyo }
    public delegate void TweenCallback();

    public abstract class Tween
    {
        public TweenCallback onComplete;
        /// <summary>
        /// The ease starts at Linear here, whereas DOTween's default ease is OutQuad.
        /// </summary>
        internal Ease ease;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool complete;

        internal abstract void Advance(float deltaTime);
    }

    // Its joined tweens play together; it completes when they all have.
    public sealed class Sequence : Tween
    {
        readonly List<Tween> m_Joined = new List<Tween>();

        public Sequence Join(Tween t)
        {
            DOTween.s_Running.Remove(t);
            m_Joined.Add(t);
            return this;
        }

        internal override void Advance(float deltaTime)
        {
            foreach (var t in m_Joined)
                if (!t.complete) t.Advance(deltaTime);
            complete = m_Joined.TrueForAll(t => t.complete);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        /// <summary>
        /// In DOTween, loops of -1 mean endless looping. Here -1 makes duration times loops
        /// negative, so the tween completes on its first update and ends at its end value.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_Running = new List<Tween>();
        static DOTweenComponent s_Updater;

        public static Sequence Sequence() { return Play(new Sequence()); }

        public static TweenerCore<Color> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return Play(new TweenerCore<Color>(getter, setter, endValue, duration));
        }

        static T Play<T>(T tween) where T : Tween
        {
            if (s_Updater == null)
            {
                s_Running.Clear();
                s_Updater = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            s_Running.Add(tween);
            return tween;
        }

        internal static void Update(float deltaTime)
        {
            foreach (var t in s_Running.ToArray())
            {
                t.Advance(deltaTime);
                if (!t.complete) continue;
                s_Running.Remove(t);
                t.onComplete?.Invoke();
            }
        }
    }

    sealed class DOTweenComponent : MonoBehaviour
    {
        void Update() { DOTween.Update(Time.deltaTime); }
    }
}
