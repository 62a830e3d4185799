// Stand-in for DOTween's shortcut extensions on Transform and RectTransform.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only two of DOTween's rotate modes; WorldAxisAdd and LocalAxisAdd are absent.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Tweener.Create(target, () => target.position, v => target.position = Snap(v, snapping), (s, f) => s + (endValue - s) * f, duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Tweener.Create(target, () => target.localScale, v => target.localScale = v, (s, f) => s + (endValue - s) * f, duration);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        // Fast: each Euler angle turns the short way round to its end value; FastBeyond360: the whole difference,
        // so turns of more than 360 degrees are kept.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Tweener.Create(target, () => target.eulerAngles, v => target.rotation = Quaternion.Euler(v),
                (s, f) => s + (mode == RotateMode.FastBeyond360 ? endValue - s
                    : new Vector3(DeltaAngle(s.x, endValue.x), DeltaAngle(s.y, endValue.y), DeltaAngle(s.z, endValue.z))) * f, duration);

        /// <summary>
        /// pathMode is dropped, whereas DOTween uses it to orient the target when it looks ahead
        /// along the path.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10) => PathTween(target, path, duration, pathType, resolution);

        // Swings towards the punch and back around the start value, ending where it began.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f) =>
            Tweener.Create(target, () => target.localScale, v => target.localScale = v, (s, f) =>
            {
                float w = (float)Math.Sin(f * Math.PI * Math.Max(1, vibrato)) * (1f - f);
                return s + punch * (w < 0f ? w * Mathf.Clamp01(elasticity) : w);
            }, duration).SetEase(Ease.Linear);

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            Tweener.Create(target, () => target.anchoredPosition, v => target.anchoredPosition = Snap(v, snapping), (s, f) => s + (endValue - s) * f, duration);

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            Tweener.Create(target, () => target.anchoredPosition.x, x =>
            {
                var p = target.anchoredPosition;
                p.x = snapping ? Mathf.Round(x) : x;
                target.anchoredPosition = p;
            }, (s, f) => s + (endValue - s) * f, duration);

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            Tweener.Create(target, () => target.anchoredPosition.y, y =>
            {
                var p = target.anchoredPosition;
                p.y = snapping ? Mathf.Round(y) : y;
                target.anchoredPosition = p;
            }, (s, f) => s + (endValue - s) * f, duration);

        static Tweener PathTween(Transform target, Vector3[] waypoints, float duration, PathType type, int resolution)
        {
            Path path = null;
            Tweener tween = null;
            int waypoint = -1;
            tween = new Tweener(target, duration,
                () => path = new Path(target.position, (Vector3[])waypoints?.Clone(), type, resolution),
                f =>
                {
                    target.position = path.At(f, out int index);
                    if (index == waypoint) return;
                    waypoint = index;
                    tween.onWaypointChange?.Invoke(index);
                });
            return Tweener.Register(tween);
        }

        static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }

        static Vector3 Snap(Vector3 v, bool snapping) =>
            snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;

        static Vector2 Snap(Vector2 v, bool snapping) => snapping ? new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)) : v;
    }
}
