// Stand-in for DOTween (namespace DG.Tweening): linear tweens and sequences advanced on the player loop by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public abstract class Tween
    {
        internal float duration;
        internal float elapsed;
        internal bool killed, completed;
        internal TweenCallback onComplete;
        private bool _started;

        /// <summary>Reads the start value the first time the tween plays.</summary>
        internal virtual void Startup() { }
        internal abstract void Apply(float position);

        /// <summary>Moves the tween to that time; true once it has completed.</summary>
        internal bool Goto(float position)
        {
            if (!_started)
            {
                _started = true;
                Startup();
            }
            elapsed = Math.Min(position, duration);
            Apply(elapsed);
            if (elapsed >= duration && !completed)
            {
                completed = true;
                onComplete?.Invoke();
            }
            return completed;
        }

        public void Kill(bool complete = false)
        {
            if (killed)
                return;
            if (complete && !completed)
                Goto(duration);
            killed = true;
        }
    }

    public class Tweener : Tween
    {
        private readonly Action _startup;
        private readonly Action<float> _apply;

        internal Tweener(float duration, Action startup, Action<float> apply)
        {
            this.duration = duration;
            _startup = startup;
            _apply = apply;
        }

        internal override void Startup() => _startup();
        /// <summary>
        /// Progress passes straight through as a linear fraction, e.g. 0.5 s into a 2 s tween gives
        /// 0.25; real DOTween eases with OutQuad by default, so values in between differ.
        /// </summary>
        internal override void Apply(float position) => _apply(duration <= 0 ? 1 : position / duration);
    }

    public sealed class Sequence : Tween
    {
        private readonly List<(float at, Tween tween, TweenCallback callback)> _items = new List<(float, Tween, TweenCallback)>();
        private int _callbacksFired;

        public Sequence Append(Tween t)
        {
            DOTween.active.Remove(t);
            _items.Add((duration, t, null));
            duration += t.duration;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            _items.Add((duration, null, callback));
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        internal override void Apply(float position)
        {
            int callbacks = 0;
            foreach (var item in _items.ToArray())
            {
                if (position < item.at || killed)
                    break;
                if (item.tween != null)
                {
                    if (!item.tween.completed)
                        item.tween.Goto(position - item.at);
                }
                else if (++callbacks > _callbacksFired)
                {
                    _callbacksFired = callbacks;
                    item.callback();
                }
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence() => Add(new Sequence());

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0;
            return Add(new Tweener(duration, () => start = getter(), t => setter(start + (endValue - start) * t)));
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            Color start = default;
            return Add(new Tweener(duration, () => start = getter(), t => setter(Color.Lerp(start, endValue, t))));
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            active.Add(tween);
            return tween;
        }

        /// <summary>DOTween's own updater: every playing tween advances by the frame's time.</summary>
        internal static void Update(float deltaTime)
        {
            foreach (var tween in active.ToArray())
            {
                if (!tween.killed)
                {
                    try
                    {
                        tween.Goto(tween.elapsed + deltaTime);
                    }
                    catch (Exception e)
                    {
                        Debug.LogWarning("DOTween: tween killed after an error in its target: " + e.Message);
                        tween.killed = true;
                    }
                }
                if (tween.killed || tween.completed)
                    active.Remove(tween);
            }
        }

        internal static void Clear() => active.Clear();
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            DOTween.To(() => target.color.a, a =>
            {
                var c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = default;
            return DOTween.Add(new Tweener(duration, () => start = target.position,
                t => target.position = start + (endValue - start) * t));
        }

        public static Tweener DOIntensity(this Light target, float endValue, float duration) =>
            DOTween.To(() => target.intensity, x => target.intensity = x, endValue, duration);
    }
}
