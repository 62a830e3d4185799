// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions (chained settings, Kill).
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.started) t.delay = delay;
            return t;
        }

        // Each loop restarts from the start; -1 loops for ever.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t == null || t.sequence != null) return t;
            t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onStart = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween
        {
            if (t != null) t.onWaypointChange = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        // Null-safe: called on tweens that may never have been made.
        public static void Kill(this Tween t) => t?.KillTween();
    }
}
