// A small working replacement for the DOTween calls the game makes (DG.Tweening): each tween moves, scales,
// rotates or shakes its Transform frame by frame over its duration, eased, then calls its OnComplete.
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        OutQuad,
        OutBack,
    }

    public enum RotateMode
    {
        LocalAxisAdd,
    }

    public class Tween
    {
        private readonly float _duration;
        private readonly Action<float> _apply;
        private float _elapsed;
        private Ease _ease = Ease.OutQuad;
        private Action _onComplete;

        /// <summary>
        /// Applies the eased progress, 0 to 1 (OutBack passes 1 on the way), each frame.
        /// </summary>
        internal Tween(float duration, Action<float> apply)
        {
            _duration = duration;
            _apply = apply;
            Engine.tweens.Add(_step);
        }

        public Tween OnComplete(Action action)
        {
            _onComplete = action;
            return this;
        }

        public Tween SetEase(Ease ease)
        {
            _ease = ease;
            return this;
        }

        private bool _step()
        {
            _elapsed += Time.deltaTime;
            float t = Math.Min(1, _elapsed / _duration) - 1;
            _apply(_ease == Ease.OutBack ? 1 + 2.70158f * t * t * t + 1.70158f * t * t : 1 - t * t);
            if (t < 0)
            {
                return false;
            }
            _onComplete?.Invoke();
            return true;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored; DOTween rounds to whole numbers when it is true.
        /// </summary>
        public static Tween DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            _move(target, 1, endValue, duration);

        public static Tween DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false) =>
            _move(target, 2, endValue, duration);

        private static Tween _move(Transform target, int axis, float endValue, float duration)
        {
            float from = target.position[axis];
            return new Tween(duration, e =>
            {
                var position = target.position;
                position[axis] = from + (endValue - from) * e;
                target.position = position;
            });
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            var from = target.localScale;
            return new Tween(duration, e => target.localScale = from + (new Vector3(endValue, endValue, endValue) - from) * e);
        }

        public static Tween DOScaleZ(this Transform target, float endValue, float duration)
        {
            float from = target.localScale.z;
            return new Tween(duration, e => target.localScale.z = from + (endValue - from) * e);
        }

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            var from = target.eulerAngles;
            // mode is ignored and angles are added as plain Euler values, unlike DOTween's
            // LocalAxisAdd, which turns about local axes.
            return new Tween(duration, e => target.eulerAngles = from + endValue * e);
        }

        /// <summary>
        /// Moves the target to random points around where it stood, less far as the shake fades, and back.
        /// </summary>
        public static Tween DOShakePosition(this Transform target, float duration, float strength, int vibrato,
            float randomness, bool snapping)
        {
            var from = target.position;
            // vibrato, randomness and snapping go unused, a new random offset being drawn each
            // frame; DOTween uses vibrato for the number of shakes.
            return new Tween(duration, e =>
            {
                var direction = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
                target.position = from + direction * (strength * (1 - e));
            });
        }
    }
}
