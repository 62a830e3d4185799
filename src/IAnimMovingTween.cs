/*
 * Contract for moving an object over a duration with an optional callback, in a UI form on
 * RectTransform and a world form on GameObject.
 */
using UnityEngine;
using System;

public interface IAnimMovingTween
{
    void DoUIMoveAnim(RectTransform movingUIObject, Vector2 targetAnchorPosition, float moveTime, Action callBack = null);
    void DoMoveAnim(GameObject img, Vector3 targetPosition, float moveTime, Action callBack = null);

    /// <summary>
    /// These overloads take the destination from another object instead of a fixed position.
    /// </summary>
    void DoUIMoveAnim(RectTransform movingUIObject, RectTransform targetUIObject, float moveTime, Action callBack = null);
    void DoMoveAnim(GameObject img, Transform targetObject, float moveTime, Action callBack = null);
}
