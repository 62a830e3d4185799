/*
 * Shows one small VIP benefit as a formatted description and a natively sized item icon; Awake
 * finds the children, so it must run before InitUI.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VipSmallProfitViewController : MonoBehaviour
{
    private TextMeshProUGUI txtDescription;
    private Image iconItem;
    private void Awake()
    {
        txtDescription = transform.Find("txtDescription").GetComponent<TextMeshProUGUI>();
        iconItem = transform.Find("iconItem").GetComponent<Image>();
    }

    internal void InitUI(VIP_CONFIGData data)
    {
        // Total_amount fills the {0} placeholder in Description.
        txtDescription.text = string.Format(data.Description, data.Total_amount);
        iconItem.sprite = GameDefine.GetIconSpriteByItemId(data.ITEM_ID);
        iconItem.SetNativeSize();
    }
}
