using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Brings an object out from nothing to a random size between 1 and maxScale while it moves to the
/// given position.
/// </summary>
public class RandomScaleUpAnim : IAnimTween
{
    private float maxScale;

    public RandomScaleUpAnim(float maxScale)
    {
        this.maxScale = maxScale;
    }

    public void DoUIAnim(Vector2 anchorPosition, RectTransform uiObject, float time, Action callBack = null)
    {
        uiObject.localScale = Vector3.zero;
        uiObject.DOAnchorPos(anchorPosition, time);
        uiObject.DOScale(UnityEngine.Random.Range(1f, maxScale), time).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            if (callBack != null) callBack();
        });
    }

    public void DoAnim(Vector3 worldAnimPos, GameObject gameObject, float time, Action callBack = null)
    {
        gameObject.transform.localScale = Vector3.zero;
        gameObject.transform.DOMove(worldAnimPos, time);
        gameObject.transform.DOScale(UnityEngine.Random.Range(1f, maxScale), time).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            if (callBack != null) callBack();
        });
    }
}
