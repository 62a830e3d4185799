/*
 * Every entry point resolves its target to a world position and ends in the Vector3 DoMoveAnim,
 * which starts the spline move and the fade at once; the anchor overload converts through the
 * parent's TransformPoint.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flies an image on a curve to its target, bent midPointOffset units to a random side, and fades
/// it out over the last fadeTime seconds of the flight.
/// </summary>
public class MoveSplineAndFade : IAnimMovingTween
{
    private float midPointOffset;
    private float fadeTime;

    public MoveSplineAndFade(float midPointOffset, float fadeTime)
    {
        this.midPointOffset = midPointOffset;
        this.fadeTime = fadeTime;
    }

    public void DoUIMoveAnim(RectTransform movingUIObject, Vector2 targetAnchorPosition, float moveTime, Action callBack = null)
    {
        DoMoveAnim(movingUIObject.gameObject, movingUIObject.parent.TransformPoint(targetAnchorPosition), moveTime, callBack);
    }

    public void DoMoveAnim(GameObject img, Vector3 targetPosition, float moveTime, Action callBack = null)
    {
        // A coin flip picks the bend side, so successive flights curve either way.
        UtilityHandler.Direction_Define side = UnityEngine.Random.Range(0, 2) == 0 ? UtilityHandler.Direction_Define.LEFT : UtilityHandler.Direction_Define.RIGHT;
        UtilityHandler.MoveDOTweenSpline(img, targetPosition, midPointOffset, side, moveTime, Ease.InQuad, callBack);
        // Delaying by moveTime minus fadeTime makes the fade end with the flight: moveTime 1,
        // fadeTime 0.3 starts it at 0.7; a longer fadeTime starts at once.
        img.GetComponent<Image>().DOFade(0f, fadeTime).SetDelay(Mathf.Max(0f, moveTime - fadeTime));
    }

    public void DoUIMoveAnim(RectTransform movingUIObject, RectTransform targetUIObject, float moveTime, Action callBack = null)
    {
        DoMoveAnim(movingUIObject.gameObject, targetUIObject.position, moveTime, callBack);
    }

    public void DoMoveAnim(GameObject img, Transform targetObject, float moveTime, Action callBack = null)
    {
        DoMoveAnim(img, targetObject.position, moveTime, callBack);
    }
}
