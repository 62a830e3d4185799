using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One reward of the level-up dialog: the item's icon and amount.
/// </summary>
public class RewardItems : MonoBehaviour
{
    private Image icon;
    private TextMeshProUGUI lblNum;

    void Awake()
    {
        icon = transform.Find("icon").GetComponent<Image>();
        lblNum = transform.Find("lblNum").GetComponent<TextMeshProUGUI>();
    }

    /// <summary>
    /// Shows the item again when the dialog reuses a view it hid for a shorter list.
    /// </summary>
    public void SetUp(GameDefine.ITEM_ID item, int amount)
    {
        gameObject.SetActive(true);
        icon.sprite = GameDefine.GetIconSpriteByItemId(item);
        lblNum.text = amount.ToString();
    }
}
