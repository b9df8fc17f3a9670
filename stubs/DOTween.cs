// Stand-in for the DOTween plug-in (DG.Tweening): tweens advance with the player's frames, end on
// their end value (shakes where they began) and then run OnComplete. A tween whose target was
// destroyed is killed silently, as in DOTween's safe mode.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal UnityEngine.Object m_target;
        internal bool m_bHasTarget;
        internal float m_duration;
        internal float m_delay;
        internal int m_iFrames;
        internal Func<Action<float>> m_setup;
        internal Action<float> m_apply;
        internal TweenCallback m_onComplete;
        internal List<TweenCallback> m_callbacks = new List<TweenCallback>();

        /// <summary>
        /// Advances one frame; true when the tween has ended or was killed.
        /// </summary>
        internal bool Step()
        {
            if (m_bHasTarget && !m_target) return true;
            m_iFrames++;
            float elapsed = (float)m_iFrames / Engine.FPS - m_delay;
            if (elapsed < -1e-4f) return false;
            if (m_apply == null && m_setup != null) m_apply = m_setup();
            float t = m_duration <= 0 ? 1 : Math.Min(1, elapsed / m_duration);
            if (t > 1 - 1e-4f) t = 1;
            if (m_apply != null) m_apply(t);
            if (t < 1) return false;
            foreach (TweenCallback cb in m_callbacks) Engine.Run(() => cb());
            if (m_onComplete != null) Engine.Run(() => m_onComplete());
            return true;
        }
    }

    public class Tweener : Tween { }

    public sealed class Sequence : Tween
    {
        public Sequence AppendCallback(TweenCallback callback)
        {
            m_callbacks.Add(callback);
            return this;
        }
    }

    public static class DOTween
    {
        internal static List<Tween> s_tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            s_tweens.Add(s);
            return s;
        }

        internal static void Step()
        {
            foreach (Tween t in s_tweens.ToArray())
            {
                if (t.Step()) s_tweens.Remove(t);
            }
        }

        internal static Tweener To(UnityEngine.Object target, float duration, Func<Action<float>> setup)
        {
            Tweener t = new Tweener { m_target = target, m_bHasTarget = true, m_duration = duration, m_setup = setup };
            s_tweens.Add(t);
            return t;
        }

        static float OutQuad(float t) { return 1 - (1 - t) * (1 - t); }

        internal static Tweener Move(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            return To(target, duration, () =>
            {
                Vector3 from = get();
                return t => set(t >= 1 ? end : Vector3.Lerp(from, end, OutQuad(t)));
            });
        }

        /// <summary>
        /// Random offsets that fade out, ending where the value began.
        /// </summary>
        internal static Tweener Shake(UnityEngine.Object target, float duration, float strength, Func<Vector3> get, Action<Vector3> set)
        {
            return To(target, duration, () =>
            {
                Vector3 from = get();
                return t =>
                {
                    float s = strength * (1 - t);
                    Vector3 r = new Vector3(UnityEngine.Random.Range(-s, s), UnityEngine.Random.Range(-s, s), UnityEngine.Random.Range(-s, s));
                    set(t >= 1 ? from : from + r);
                };
            });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_onComplete = action;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.m_delay = delay;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Move(target, duration, () => target.position, v => target.position = v, endValue);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Move(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOTween.Move(target, duration, () => target.localScale, v => target.localScale = v, Vector3.one * endValue);
        }

        /// <summary>
        /// This stub ignores vibrato, randomness and fadeOut, so every shake fades out with uniform
        /// random offsets each frame. DOTween uses vibrato for how often it shakes and fadeOut to
        /// choose whether it fades. The position and rotation shakes below ignore their extra
        /// arguments in the same way.
        /// </summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return DOTween.Shake(target, duration, strength, () => target.localScale, v => target.localScale = v);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return DOTween.Shake(target, duration, strength, () => target.localEulerAngles, v => target.localEulerAngles = v);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return DOTween.Shake(target, duration, strength, () => target.localPosition, v => target.localPosition = v);
        }

        /// <summary>
        /// Turns about the axis around its start and ends where it began.
        /// </summary>
        public static Tweener DOSpiral(this Transform target, float duration, Vector3? axis = null)
        {
            // The axis argument is ignored here, and the object always circles in its local XZ
            // plane. DOTween spirals about the given axis.
            return DOTween.To(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return t => target.localPosition = from + new Vector3((float)Math.Sin(t * Math.PI * 2), 0, (float)Math.Cos(t * Math.PI * 2) - 1) * (1 - t);
            });
        }

        /// <summary>
        /// This shortcut, DOAnchorPosY and DOColor move linearly in t in this stub. DOTween applies
        /// its default OutQuad ease to them, as the Move-based shortcuts here do.
        /// </summary>
        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                float from = target.fieldOfView;
                return t => target.fieldOfView = from + (endValue - from) * t;
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween.Move(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                float from = target.anchoredPosition.y;
                return t => target.anchoredPosition = new Vector2(target.anchoredPosition.x, from + (endValue - from) * t);
            });
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                Color from = target.color;
                return t => target.color = Color.Lerp(from, endValue, t);
            });
        }
    }
}
