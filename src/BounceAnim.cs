using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Brings an object out from nothing: it grows to full size while it drops to the given position
/// with a bounce.
/// </summary>
public class BounceAnim : IAnimTween
{
    public void DoUIAnim(Vector2 anchorPosition, RectTransform uiObject, float time, Action callBack = null)
    {
        uiObject.localScale = Vector3.zero;
        uiObject.DOScale(1f, time);
        uiObject.DOAnchorPos(anchorPosition, time).SetEase(Ease.OutBounce).OnComplete(() =>
        {
            if (callBack != null) callBack();
        });
    }

    public void DoAnim(Vector3 worldAnimPos, GameObject gameObject, float time, Action callBack = null)
    {
        gameObject.transform.localScale = Vector3.zero;
        gameObject.transform.DOScale(1f, time);
        gameObject.transform.DOMove(worldAnimPos, time).SetEase(Ease.OutBounce).OnComplete(() =>
        {
            if (callBack != null) callBack();
        });
    }
}
