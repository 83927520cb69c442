// Stand-in for DOTween's DG.Tweening (not DOTween's code): transform tweens advanced each frame by scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only Linear and OutQuad exist in this stub; DOTween's Ease has many more members, so other
    /// names do not compile here.
    /// </summary>
    public enum Ease
    {
        Linear, OutQuad
    }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool started;
        internal bool killed;

        internal abstract void Begin();
        internal abstract void Apply(float t);

        /// <summary>
        /// Kill takes no argument here, while DOTween's Kill has an optional complete flag that
        /// defaults to false, so a plain Kill() acts the same.
        /// </summary>
        public void Kill()
        {
            killed = true;
        }

        // One frame: a target that is gone ends the tween quietly; at the end, the end value and OnComplete.
        internal void Advance(float dt)
        {
            if (killed) return;
            if (target is UnityEngine.Object o && o == null)
            {
                killed = true;
                return;
            }
            if (!started)
            {
                started = true;
                Begin();
            }
            elapsed += dt;
            if (elapsed < duration)
            {
                Apply(DOTween.Evaluate(ease, elapsed / duration));
                return;
            }
            Apply(1);
            killed = true;
            onComplete?.Invoke();
        }
    }

    public class Tweener : Tween
    {
        private readonly Func<Vector3> m_Getter;
        private readonly Action<Vector3> m_Setter;
        private readonly Vector3 m_End;
        private readonly bool m_Angles;
        private Vector3 m_Start;
        private Vector3 m_Change;

        internal Tweener(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration, bool angles)
        {
            this.target = target;
            this.duration = duration;
            m_Getter = getter;
            m_Setter = setter;
            m_End = end;
            m_Angles = angles;
            DOTween.Add(this);
        }

        internal override void Begin()
        {
            m_Start = m_Getter();
            m_Change = m_End - m_Start;
            if (m_Angles)
            {
                m_Change = new Vector3(Shortest(m_Change.x), Shortest(m_Change.y), Shortest(m_Change.z));
            }
        }

        internal override void Apply(float t)
        {
            m_Setter(m_Start + m_Change * t);
        }

        // Rotations take the short way round, as DOTween's RotateMode.Fast.
        private static float Shortest(float a)
        {
            a %= 360;
            if (a > 180) a -= 360;
            else if (a < -180) a += 360;
            return a;
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> s_Tweens = new List<Tween>();
        private static bool s_Hooked;

        internal static void Add(Tween tween)
        {
            if (!s_Hooked)
            {
                s_Hooked = true;
                Engine.AfterCoroutines += Update;
            }
            s_Tweens.Add(tween);
        }

        private static void Update()
        {
            float dt = Time.deltaTime;
            foreach (var tween in s_Tweens.ToArray())
            {
                try
                {
                    tween.Advance(dt);
                }
                catch (Exception e)
                {
                    tween.killed = true;
                    Debug.LogException(e);
                }
            }
            s_Tweens.RemoveAll(t => t.killed);
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                default: return t * (2 - t);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// DOTween's DOMove and DOLocalMoveY also take an optional snapping flag, which this stub
        /// lacks; calls made without it behave alike.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.position, v => target.position = v, endValue, duration, false);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => new Vector3(0, target.localPosition.y, 0), v =>
            {
                Vector3 p = target.localPosition;
                p.y = v.y;
                target.localPosition = p;
            }, new Vector3(0, endValue, 0), duration, false);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue, duration, true);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v), endValue, duration, true);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration, false);
        }
    }
}
