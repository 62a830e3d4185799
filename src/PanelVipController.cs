using SIS;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// VIP tab of the specials dialog: the lock view until VIP unlocks, else the VIP offers and their
/// benefits.
/// </summary>
public class PanelVipController : MonoBehaviour
{
    public GameObject lockPanel;
    public GameObject unlockPanel;

    private TextMeshProUGUI lblLock;
    private VipViewAdapter vipView;
    private Button btnWeekly;
    private Button btnMonth;
    private Button btnYear;
    private bool hasInitProfit;

    private void Awake()
    {
        lblLock = lockPanel.transform.Find("lblLock").GetComponent<TextMeshProUGUI>();
        vipView = unlockPanel.GetComponentInChildren<VipViewAdapter>(true);
        btnWeekly = unlockPanel.transform.Find("btn_weekly").GetComponent<Button>();
        btnMonth = unlockPanel.transform.Find("btn_month").GetComponent<Button>();
        btnYear = unlockPanel.transform.Find("btn_year").GetComponent<Button>();
        btnWeekly.onClick.AddListener(() => IAPManager.PurchaseProduct("mergemoney.weekly_vip"));
        btnMonth.onClick.AddListener(() => IAPManager.PurchaseProduct("mergemoney.month_vip"));
        btnYear.onClick.AddListener(() => IAPManager.PurchaseProduct("mergemoney.year_vip"));
    }

    public void UpdateTextLock(int level)
    {
        lblLock.text = "Unlock at level " + level;
    }

    public void InitUI()
    {
        // The benefit rows are built once; the dialog calls this on every show and tab switch.
        if (!hasInitProfit)
        {
            hasInitProfit = true;
            vipView.InitUI(ConfigManager.Instance.VipConfig.dataArray);
        }
        CheckLockBuyButton();
    }

    public void CheckLockBuyButton()
    {
        bool canBuy = !LocalStatisticsTracker.Instance.Data.playerData.isVipUser;
        btnWeekly.interactable = canBuy;
        btnMonth.interactable = canBuy;
        btnYear.interactable = canBuy;
    }
}
