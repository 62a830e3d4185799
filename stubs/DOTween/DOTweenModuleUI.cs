// Stand-in for DOTween's UI module: Image fill, Graphic (Image, Text, TMP text) fade.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = Mathf.Clamp01(endValue);
            return Tweener.Create(target, () => target.fillAmount, v => target.fillAmount = v, (s, f) => s + (endValue - s) * f, duration);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            Tweener.Create(target, () => target.color.a, a =>
            {
                var c = target.color;
                c.a = a;
                target.color = c;
            }, (s, f) => s + (endValue - s) * f, duration);
    }
}
