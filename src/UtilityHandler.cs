using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public static class UtilityHandler
{
    public enum Direction_Define
    {
        TOP,
        BOTTOM,
        LEFT,
        RIGHT
    }

    public static IEnumerator WaitForFrames(int frames, Action callback)
    {
        for (int i = 0; i < frames; i++)
            yield return null;
        if (callback != null) callback();
    }

    /// <summary>
    /// True when the whole object is past that edge of the main camera's view.
    /// </summary>
    public static bool IsOutSideCameraBound(GameObject go, Direction_Define direction)
    {
        Bounds bound = GetObjectBound(go);
        Vector3 viewMin = Camera.main.ViewportToWorldPoint(Vector3.zero);
        Vector3 viewMax = Camera.main.ViewportToWorldPoint(Vector3.one);
        switch (direction)
        {
            case Direction_Define.TOP:
                return bound.min.y > viewMax.y;
            case Direction_Define.BOTTOM:
                return bound.max.y < viewMin.y;
            case Direction_Define.LEFT:
                return bound.max.x < viewMin.x;
            default:
                return bound.min.x > viewMax.x;
        }
    }

    /// <summary>
    /// World bounds of the object's renderers and its children's; an object without renderers has
    /// an empty bound at its position.
    /// </summary>
    public static Bounds GetObjectBound(GameObject go)
    {
        Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
        if (renderers.Length == 0)
            return new Bounds(go.transform.position, Vector3.zero);
        Vector3 min = renderers[0].bounds.min;
        Vector3 max = renderers[0].bounds.max;
        foreach (Renderer renderer in renderers)
        {
            min = new Vector3(Mathf.Min(min.x, renderer.bounds.min.x), Mathf.Min(min.y, renderer.bounds.min.y), Mathf.Min(min.z, renderer.bounds.min.z));
            max = new Vector3(Mathf.Max(max.x, renderer.bounds.max.x), Mathf.Max(max.y, renderer.bounds.max.y), Mathf.Max(max.z, renderer.bounds.max.z));
        }
        return new Bounds((min + max) * 0.5f, max - min);
    }

    /// <summary>
    /// Where the object would stand just outside that edge of the main camera's view, touching it,
    /// at its present height (left, right) or x (top, bottom).
    /// </summary>
    public static Vector3 GetOutSideCameraViewPosition(Direction_Define direction, GameObject go)
    {
        Vector3 extents = GetObjectBound(go).extents;
        Vector3 viewMin = Camera.main.ViewportToWorldPoint(Vector3.zero);
        Vector3 viewMax = Camera.main.ViewportToWorldPoint(Vector3.one);
        Vector3 position = go.transform.position;
        switch (direction)
        {
            case Direction_Define.TOP:
                position.y = viewMax.y + extents.y;
                break;
            case Direction_Define.BOTTOM:
                position.y = viewMin.y - extents.y;
                break;
            case Direction_Define.LEFT:
                position.x = viewMin.x - extents.x;
                break;
            default:
                position.x = viewMax.x + extents.x;
                break;
        }
        return position;
    }

    /// <summary>
    /// Moves the object on a curve to the target: the path bends through the midpoint pushed
    /// midPointOffset units toward the given side.
    /// </summary>
    public static void MoveDOTweenSpline(GameObject obj, Vector3 target, float midPointOffset, Direction_Define direction, float time, Ease ease = Ease.Linear, Action callback = null)
    {
        Vector3 midPoint = (obj.transform.position + target) * 0.5f;
        switch (direction)
        {
            case Direction_Define.TOP:
                midPoint.y += midPointOffset;
                break;
            case Direction_Define.BOTTOM:
                midPoint.y -= midPointOffset;
                break;
            case Direction_Define.LEFT:
                midPoint.x -= midPointOffset;
                break;
            default:
                midPoint.x += midPointOffset;
                break;
        }
        obj.transform.DOPath(new Vector3[] { midPoint, target }, time, PathType.CatmullRom).SetEase(ease).OnComplete(() =>
        {
            if (callback != null) callback();
        });
    }

    public static void MoveDOTweenSpline(GameObject obj, Transform target, float midPointOffset, Direction_Define direction, float time, Ease ease = Ease.Linear, Action callback = null)
    {
        MoveDOTweenSpline(obj, target.position, midPointOffset, direction, time, ease, callback);
    }

    /// <summary>
    /// World position of the centre of a UI rect.
    /// </summary>
    public static Vector3 GetWorldPosOfRectTrans(RectTransform rectTrans)
    {
        Rect rect = rectTrans.rect;
        return rectTrans.TransformPoint(new Vector3(rect.x + rect.width * 0.5f, rect.y + rect.height * 0.5f, 0f));
    }
}
