using TMPro;
using UnityEngine.UI;

/// <summary>
/// Names the upgrade level just bought: id 0 product earnings, id 1 pot discount.
/// </summary>
public class UpgradeDialog : BaseDialog
{
    private TextMeshProUGUI lblUpgrade;

    void Awake()
    {
        lblUpgrade = transform.Find("lblUpgrade").GetComponent<TextMeshProUGUI>();
        transform.Find("btn_claim").GetComponent<Button>().onClick.AddListener(() => DialogManager.Instance.HideDialog(this));
    }

    public override void OnSetup(DialogParam param = null)
    {
        base.OnSetup(param);
        UpgradeDialogParam data = (UpgradeDialogParam)param;
        lblUpgrade.text = (data.id == 0 ? "PRODUCT - LV." : "DISCOUNT - LVL.") + data.level;
    }
}
