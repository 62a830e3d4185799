// Stand-in for DOTween's Sprite module: SpriteRenderer fade.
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
    }
}
