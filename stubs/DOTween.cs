// Stand-in for DOTween: a small working replacement for the tweens the game uses. Tweens
// advance with the frames; a tween appended to a sequence is driven by the sequence.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InOutQuad,
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental,
    }

    /// <summary>Rotates through the Euler angles as given, beyond 360 degrees.</summary>
    public enum RotateMode
    {
        FastBeyond360,
    }

    public abstract class Tween
    {
        internal static readonly List<Tween> Active = new List<Tween>();
        internal float Duration;
        /// <summary>
        /// A tween without SetEase stays Linear in this stub, while DOTween's default ease is
        /// OutQuad.
        /// </summary>
        internal Ease Ease;
        internal int Loops = 1;
        internal LoopType LoopType;
        private float _elapsed;

        protected Tween() => Active.Add(this);

        public void Kill() => Active.Remove(this);

        internal static void AdvanceAll(float deltaTime)
        {
            foreach (var tween in Active.ToList())
                tween.Advance(deltaTime);
        }

        private void Advance(float deltaTime)
        {
            _elapsed += deltaTime;
            var loop = (int)(_elapsed / Duration);
            if (Loops >= 0 && loop >= Loops)
            {
                Goto(Loops - 1, Duration);
                Kill();
                return;
            }
            Goto(loop, _elapsed - loop * Duration);
        }

        /// <summary>A Yoyo loop of odd number plays backwards.</summary>
        internal void Goto(int loop, float time) =>
            Apply(loop, LoopType == LoopType.Yoyo && loop % 2 == 1 ? Duration - time : time);

        protected abstract void Apply(int loop, float time);
    }

    public class Tweener : Tween
    {
        private readonly Vector3 _from, _to;
        private readonly Action<Vector3> _set;

        internal Tweener(Vector3 from, Vector3 to, float duration, Action<Vector3> set)
        {
            (_from, _to, Duration, _set) = (from, to, duration, set);
        }

        /// <summary>An Incremental loop starts where the previous one ended.</summary>
        protected override void Apply(int loop, float time)
        {
            var t = time / Duration;
            var eased = Ease == Ease.InOutQuad ? (t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t)) : t;
            _set(_from + (_to - _from) * ((LoopType == LoopType.Incremental ? loop : 0) + eased));
        }
    }

    public class Sequence : Tween
    {
        private readonly List<Tween> _tweens = new List<Tween>();

        public Sequence Append(Tween tween)
        {
            tween.Kill();
            _tweens.Add(tween);
            Duration += tween.Duration;
            return this;
        }

        protected override void Apply(int loop, float time)
        {
            foreach (var tween in _tweens)
            {
                tween.Goto(0, Math.Clamp(time, 0, tween.Duration));
                time -= tween.Duration;
            }
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();
    }

    public static class ShortcutExtensions
    {
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode) =>
            new Tweener(target.rotation.eulerAngles, endValue, duration, v => target.rotation = Quaternion.Euler(v));

        /// <summary>
        /// The snapping argument is ignored here; DOTween rounds the moved value to whole numbers
        /// when it is true.
        /// </summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping) =>
            new Tweener(new Vector3(0, target.localPosition.y, 0), new Vector3(0, endValue, 0), duration, v =>
            {
                var p = target.localPosition;
                target.localPosition = new Vector3(p.x, v.y, p.z);
            });
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.Ease = ease;
            return tween;
        }

        public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween
        {
            tween.Loops = loops;
            tween.LoopType = loopType;
            return tween;
        }
    }
}
