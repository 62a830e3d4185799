/*
 * Contract for animating a Transform over a time, with an optional callback.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public interface IAnimEndMovingTween
{
    void DoAnim(Transform targetObject, float time, bool isDoEndCallBackInstantly = false, Action callBack = null);
}
