using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Punches the target's scale up and lets it bounce back to its rest scale; the rest scale is the
/// target's scale when made, or the one given.
/// </summary>
public class ZoomBounceAnim : IAnimEndMovingTween
{
    private Vector3 baseScale;
    private int vibrato;
    private float elasticity;

    public ZoomBounceAnim(Transform target, int vibrato, float elasticity) : this(target.localScale, vibrato, elasticity)
    {
    }

    public ZoomBounceAnim(Vector3 baseScale, int vibrato, float elasticity)
    {
        this.baseScale = baseScale;
        this.vibrato = vibrato;
        this.elasticity = elasticity;
    }

    public void DoAnim(Transform targetObject, float time, bool isDoEndCallBackInstantly = false, Action callBack = null)
    {
        // A bounce still running on the target is dropped so the scale cannot drift.
        DOTween.Kill(targetObject);
        targetObject.localScale = baseScale;
        Tweener tween = targetObject.DOPunchScale(baseScale * 0.2f, time, vibrato, elasticity);
        if (isDoEndCallBackInstantly)
        {
            if (callBack != null) callBack();
            return;
        }
        tween.OnComplete(() =>
        {
            if (callBack != null) callBack();
        });
    }
}
