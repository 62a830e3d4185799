/*
 * Default view animation that calls its completion callback at once, with no animation.
 */
using UnityEngine;

public class BaseViewAnimation : MonoBehaviour
{
    public virtual void ShowAnimation(System.Action callBack)
    {
        callBack?.Invoke();
    }

    public virtual void HideAnimation(System.Action callBack)
    {
        callBack?.Invoke();
    }
}
