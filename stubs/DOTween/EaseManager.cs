// Stand-in for DOTween's EaseManager: the ease curves for the Ease values the game uses.
using System;

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        const float PI = (float)Math.PI;

        /// <summary>
        /// Unlike DOTween's Evaluate, this takes no overshoot or period arguments, so the elastic
        /// curve always has one fixed shape.
        /// </summary>
        public static float Evaluate(Ease easeType, float time, float duration) =>
            duration <= 0f ? 1f : Evaluate(easeType, time / duration);

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(PI * t) - 1f);
                case Ease.InOutCirc:
                    return t < 0.5f ? 0.5f * (1f - (float)Math.Sqrt(1f - 4f * t * t))
                        : 0.5f * ((float)Math.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? 0.5f * (1f - OutBounce(1f - 2f * t)) : 0.5f * (1f + OutBounce(2f * t - 1f));
                case Ease.InOutElastic:
                    if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                    float s = (float)Math.Sin((20f * t - 11.125f) * (2f * PI / 4.5f));
                    return t < 0.5f ? -0.5f * (float)Math.Pow(2, 20f * t - 10f) * s : 0.5f * (float)Math.Pow(2, -20f * t + 10f) * s + 1f;
                default: return t;
            }
        }

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
