// Stand-in for DOTween's static DOTween class.
using DG.Tweening.Core;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();

        public static int Kill(object target) => TweenManager.Kill(target);
    }
}
