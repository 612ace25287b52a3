// Stand-in for DOTween (DG.Tweening): the scale tween AnimateTool uses, advanced by the frame loop.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
    }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal float _duration;
        internal float _elapsed;

        internal abstract void Apply(float t);
    }

    public class Tweener : Tween
    {
        internal Transform _target;
        internal Vector3 _from;
        internal Vector3 _to;

        internal override void Apply(float t)
        {
            _target.localScale = new Vector3(_from.x + (_to.x - _from.x) * t, _from.y + (_to.y - _from.y) * t,
                                             _from.z + (_to.z - _from.z) * t);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Tweener tween = new Tweener()
            {
                _target = target,
                _from = target.localScale,
                _to = new Vector3(endValue, endValue, endValue),
                _duration = duration,
            };
            TweenManager._tweens.Add(tween);
            return tween;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            // The ease is ignored, so every tween here is linear, while DOTween applies the given
            // ease, OutQuad by default.
            return t;
        }
    }

    internal static class TweenManager
    {
        internal static readonly List<Tween> _tweens = new List<Tween>();

        internal static void Update(float delta)
        {
            foreach (Tween tween in _tweens.ToArray())
            {
                tween._elapsed += delta;
                float t = tween._duration <= 0 ? 1 : System.Math.Min(1, tween._elapsed / tween._duration);
                tween.Apply(t);
                if (t >= 1)
                {
                    _tweens.Remove(tween);
                    if (tween.onComplete != null)
                    {
                        tween.onComplete();
                    }
                }
            }
        }

        internal static void Clear()
        {
            _tweens.Clear();
        }
    }
}
