using System;
using Simple_Utility_Template;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flies a bundle of reward icons to where the reward lands: each icon comes out around startPos
/// with startAnim, flies to the target with moveAnim, and the target plays endAnim as each one
/// arrives. Icons are made under this object, which stands in a canvas.
/// </summary>
public class BundleRewardMovement : Singleton_Template<BundleRewardMovement>
{
    // How far from startPos, in canvas units, the icons spread before they fly.
    private const float spreadRadius = 150f;

    public void DoAnimRewardMovement(Sprite icon, Vector3 startPos, int count, GameObject target, float startTime, float moveTime, float endTime,
        IAnimTween startAnim, IAnimMovingTween moveAnim, IAnimEndMovingTween endAnim, Action onDone = null)
    {
        int remaining = count;
        if (remaining == 0 && onDone != null)
            onDone();
        for (int i = 0; i < count; i++)
        {
            GameObject item = new GameObject("reward_icon", typeof(RectTransform), typeof(Image));
            item.transform.SetParent(transform, false);
            item.GetComponent<Image>().sprite = icon;
            RectTransform rect = item.GetComponent<RectTransform>();
            rect.anchoredPosition = startPos;
            Vector2 spreadPos = (Vector2)startPos + new Vector2(UnityEngine.Random.Range(-spreadRadius, spreadRadius), UnityEngine.Random.Range(-spreadRadius, spreadRadius));
            startAnim.DoUIAnim(spreadPos, rect, startTime, () =>
            {
                moveAnim.DoMoveAnim(item, target.transform, moveTime, () =>
                {
                    Destroy(item);
                    endAnim.DoAnim(target.transform, endTime);
                    remaining--;
                    if (remaining == 0 && onDone != null)
                        onDone();
                });
            });
        }
    }
}
