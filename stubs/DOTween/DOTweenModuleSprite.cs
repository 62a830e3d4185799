// Stand-in for DOTween's Sprite module: SpriteRenderer fade and colour.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleSprite
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) =>
            Tweener.Create(target, () => target.color.a, a =>
            {
                var c = target.color;
                c.a = a;
                target.color = c;
            }, (s, f) => s + (endValue - s) * f, duration);

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration) =>
            Tweener.Create(target, () => target.color, c => target.color = c, (s, f) => s + (endValue - s) * f, duration);
    }
}
