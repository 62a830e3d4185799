using UnityEngine;

/// <summary>
/// One reward of the level-up dialog: the item's icon and amount.
/// </summary>
public class RewardItems : MonoBehaviour
{
    public void SetUp(GameDefine.ITEM_ID item, int amount)
    {
    }
}
