/*
 * Shows one large VIP benefit: the reward amount, an item icon and a formatted description. Awake
 * finds the children by name, so it must run before InitUI.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VipBigProfitViewController : MonoBehaviour
{
    //UI
    private Image bg;
    private Image iconItem;
    private TextMeshProUGUI lblAmount;
    private Image iconStar;
    private Image bgDecsr;
    private TextMeshProUGUI txtDecsription;
    private void Awake()
    {
        bg = transform.Find("bg").GetComponent<Image>();
        iconItem = transform.Find("iconItem").GetComponent<Image>();
        lblAmount = transform.Find("lblAmount").GetComponent<TextMeshProUGUI>();
        iconStar = transform.Find("iconStar").GetComponent<Image>();
        bgDecsr = transform.Find("bgDecsr").GetComponent<Image>();
        txtDecsription = transform.Find("txtDecsription").GetComponent<TextMeshProUGUI>();
    }

    public void InitUI(VIP_CONFIGData data)
    {
        // Total_amount 50 gives "+ 50" for NUMBER and "+ 50%" for SET_PERCENT; other reward types
        // leave the label unchanged.
        if (data.REWARD_TYPE == GameDefine.Reward_Type.NUMBER)
        {
            lblAmount.text = "+ " + data.Total_amount.ToString();
        }
        else if (data.REWARD_TYPE == GameDefine.Reward_Type.SET_PERCENT)
        {
            lblAmount.text = "+ " + data.Total_amount.ToString() + "%";
        }
        // Description is a format string with Total_amount as {0}: "Get {0} coins" with 50 becomes
        // "Get 50 coins".
        txtDecsription.text = string.Format(data.Description,data.Total_amount);
        iconItem.sprite = GameDefine.GetIconSpriteByItemId(data.ITEM_ID);
        iconItem.SetNativeSize();
    }
}
