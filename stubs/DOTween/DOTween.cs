// Stand-in for DOTween (DG.Tweening): tweens advance on the Engine's frames, reach their end value after their duration, then run OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only two ease curves exist here, against DOTween's full set. Unlike DOTween, a tween here
    /// cannot be killed, paused or rewound; each one runs from its creation until it reaches its
    /// end value.
    /// </summary>
    public enum Ease
    {
        OutQuad,
        OutBack
    }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
    }

    /// <summary>Reads its start value on its first frame, as DOTween does.</summary>
    public sealed class Tweener : Tween
    {
        static readonly List<Tweener> running = new List<Tweener>();
        readonly float duration;
        readonly Func<Action<float>> startup;
        Action<float> apply;
        float elapsed;

        static Tweener()
        {
            Engine.FrameEnded += () =>
            {
                foreach (Tweener tweener in running.ToArray())
                    tweener.Step();
            };
        }

        internal Tweener(float duration, Func<Action<float>> startup)
        {
            this.duration = duration;
            this.startup = startup;
            running.Add(this);
        }

        void Step()
        {
            apply = apply ?? startup();
            elapsed += Time.deltaTime;
            float k = duration > 0f ? Math.Min(elapsed / duration, 1f) : 1f;
            float back = 1.70158f;
            apply(ease == Ease.OutBack ? 1f + (back + 1f) * (float)Math.Pow(k - 1f, 3) + back * (k - 1f) * (k - 1f) : 1f - (1f - k) * (1f - k));
            if (k < 1f)
                return;
            running.Remove(this);
            if (onComplete != null)
                onComplete();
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
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(duration, () =>
            {
                Vector3 start = target.localScale;
                // A destroyed target makes this apply throw in this stub, whereas DOTween's
                // default safe mode kills such a tween.
                return k => target.localScale = start + (endValue - start) * k;
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(duration, () =>
            {
                float start = target.position.y;
                return k =>
                {
                    Vector3 position = target.position;
                    position.y = start + (endValue - start) * k;
                    target.position = position;
                };
            });
        }

        /// <summary>From DOTween's tk2d module.</summary>
        public static Tweener DOFade(this tk2dTextMesh target, float endValue, float duration)
        {
            return new Tweener(duration, () =>
            {
                float start = target.color.a;
                return k =>
                {
                    Color color = target.color;
                    color.a = start + (endValue - start) * k;
                    target.color = color;
                };
            });
        }
    }
}
