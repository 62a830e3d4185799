// Stand-in for DOTween's DG.Tweening.Plugins.Options namespace (imported by the game; nothing in it is used).
namespace DG.Tweening.Plugins.Options
{
    public struct NoOptions { }
}
