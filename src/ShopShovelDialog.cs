/*
 * Lets the player trade sun, the money held as a number string in
 * GameplayManager.Instance.allMoney, for shovels at minSun each, with all arithmetic done through
 * MathScript's string math. The plus, minus, min and max buttons and the per-frame hold repeat all
 * edit the shared numShovel and numSun pair, and each change ends by refreshing both labels.
 * Exchange saves the new shovel total, charges the money, resets the picker through SetupInfo and
 * plays a reward animation. Tutorial hooks lock the dialog's buttons, focus one of them and
 * advance the tutorial on an exchange or on close.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ShopShovelDialog : BaseDialog
{
    public TextMeshProUGUI sunPerShovel;
    public TextMeshProUGUI numShovelText;
    public TextMeshProUGUI totalSunText;

    /// <summary>
    /// Price of one shovel as a MathScript number string; every cost is numShovel times this value.
    /// </summary>
    [SerializeField]
    private string minSun;
    [SerializeField]
    private GameObject shovelEffect;
    /// <summary>
    /// numTotalSun is the money snapshot read at each buy, numShovel the chosen count and numSun
    /// its cost, kept equal to numShovel × minSun by every path that changes numShovel.
    /// </summary>
    private string numTotalSun;
    private string numShovel;
    private string numSun;
    private Button btn_exchange;
    private Button btn_cancel;
    private AutoAlignTextIconGroup textAlign;

    /// <summary>
    /// Set only after a button has been held for 0.5 s; while true, Update repeats the buy or
    /// return step once per frame, so the repeat speed follows the frame rate.
    /// </summary>
    private bool holdAddButton;
    private bool holdMinusButton;

    private void Awake()
    {
        // Children are found by name, so renaming btn_exchange or btn_cancel in the prefab breaks
        // these lookups.
        btn_exchange = transform.Find("btn_exchange").GetComponent<Button>();
        btn_cancel = transform.Find("btn_cancel").GetComponent<Button>();
        textAlign = btn_exchange.GetComponentInChildren<AutoAlignTextIconGroup>();
    }
    public override void OnSetup(DialogParam param = null)
    {

        base.OnSetup(null);
        SetupInfo();

    }
    private void OnEnable()
    {
        shovelEffect.SetActive(true);
    }
    void Update()
    {
        if (holdAddButton)
            BuyShovel();
        if (holdMinusButton)
            BackShovel();
    }

    void SetupInfo()
    {
        // "n0" groups the digits with no decimals, e.g. 1500 shows as 1,500 under a culture that
        // uses commas.
        sunPerShovel.text = MathScript.instance.StringToNum(minSun).ToString("n0");
        numTotalSun = "0";
        numShovel = "0";
        numSun = CalculateSun(numShovel);
        UpdateShovelNum();
        UpdateTotalSun();
    }
    /// <summary>
    /// Returns the quotient of sun by minSun passed through RoundString, or "0" when sun is below
    /// one shovel's price.
    /// </summary>
    string CalculateShovel(string sun)//Get Max
    {
        string shovel = "0";
        if (MathScript.instance.Compares(sun, minSun) >= 0)
        {
            shovel = MathScript.instance.RoundString(MathScript.instance.Quotient(sun, minSun));
        }
        else
        {
            shovel = "0";
        }
        return shovel;
    }
    string CalculateSun(string shovel)
    {
        string sun = "0";
        sun = MathScript.instance.Product(shovel, minSun);
        return sun;
    }
    void UpdateShovelNum()
    {
        numShovelText.text = MathScript.instance.FormatNumbers(numShovel);

    }
    void UpdateTotalSun()
    {
        // Compares is read as a sign here and elsewhere: 1 greater, 0 equal, -1 less. Costs above
        // 9,999,999 go through FormatNumbers; smaller ones are shown in full with digit grouping.
        if (MathScript.instance.Compares(numSun, "9999999") == 1)
        {
            textAlign.SetText(MathScript.instance.FormatNumbers(numSun));
        }
        else
        {
            textAlign.SetText(MathScript.instance.StringToNum(numSun).ToString("n0"));
        }
    }
    public void AddShovel()
    {
        // Until the tutorial is done the count can't be changed by hand; the guide sets it through
        // MinShovel in DoGuideExchange.
        if (!TutorialManager.Instance.HasDoneTutorial())
        {
            return;
        }

        BuyShovel();
        // The first press buys one shovel at once; if the button is still held 0.5 s later the
        // scheduled call turns on the per-frame repeat, and ReleaseAddButton cancels that call for
        // a plain click.
        Invoke("CheckClickOrHoldAddButton", 0.5f);
    }
    private void BuyShovel()
    {
        numTotalSun = GameplayManager.Instance.allMoney;
        // A shovel is added only while the cost after adding stays strictly below the money, e.g.
        // with minSun 100 and money 300 the count stops at 2, since 300 is not less than 300.
        if (MathScript.instance.Compares(numTotalSun, minSun) >= 0 && MathScript.instance.Compares(MathScript.instance.Sum(numSun, minSun), numTotalSun) == -1)
        {
            numShovel = MathScript.instance.Sum(numShovel, "1");
            numSun = CalculateSun(numShovel);
            UpdateShovelNum();
            UpdateTotalSun();
        }
    }
    public void MinusShover()
    {
        if (!TutorialManager.Instance.HasDoneTutorial())
        {
            return;
        }

        BackShovel();
        Invoke("CheckClickOrHoldMinusButton", 0.5f);
    }
    private void BackShovel()
    {
        // Stops at zero, so the count never goes negative.
        if (MathScript.instance.Compares(numShovel, "0") == 1)
        {
            numShovel = MathScript.instance.Subtract(numShovel, "1");
            numSun = CalculateSun(numShovel);
            UpdateShovelNum();
            UpdateTotalSun();
        }
    }

    public void ReleaseAddButton()
    {
        holdAddButton = false;
        CancelInvoke("CheckClickOrHoldAddButton");
    }

    public void ReleaseMinusButton()
    {
        holdMinusButton = false;
        CancelInvoke("CheckClickOrHoldMinusButton");
    }

    private void CheckClickOrHoldAddButton()
    {
        holdAddButton = true;
    }

    private void CheckClickOrHoldMinusButton()
    {
        holdMinusButton = true;
    }

    public void MaxShovel()
    {
        numTotalSun = GameplayManager.Instance.allMoney;
        // Unlike BuyShovel this takes the rounded quotient directly and has no strict-less check.
        numShovel = CalculateShovel(numTotalSun);
        numSun = CalculateSun(numShovel);
        UpdateShovelNum();
        UpdateTotalSun();
    }
    public void MinShovel()
    {
        numTotalSun = GameplayManager.Instance.allMoney;
        // With less money than one shovel the current count is left as it is.
        if (MathScript.instance.Compares(numTotalSun, minSun) >= 0)
        {
            numShovel = "1";
            numSun = CalculateSun(numShovel);
            UpdateShovelNum();
            UpdateTotalSun();
        }
    }
    public void Exchange()
    {
        // An exchange of zero shovels, or one the money no longer pays for, does nothing: no save,
        // no animation, no tutorial step and no quest trigger.
        if (MathScript.instance.Compares(numShovel, "0") == 1 && MathScript.instance.Compares(GameplayManager.Instance.allMoney, numSun) >= 0)
        {
            string shovelTotal = DataAPIManager.instance.GetShovel();
            // Both sums use numShovel and numSun before SetupInfo resets them to zero, so
            // SetupInfo must stay after these lines.
            shovelTotal = MathScript.instance.Sum(shovelTotal, numShovel);

            string allMoney = GameplayManager.Instance.allMoney;
            allMoney = MathScript.instance.Subtract(allMoney, numSun);

            DataAPIManager.instance.SaveShovel(shovelTotal);
            TopBar.instance.UpdateShovel();
            GameplayView.instance.UpdateMoney(allMoney);
            SetupInfo();

            //reward
            var icon = GameDefine.GetIconSpriteByItemId(GameDefine.ITEM_ID.SHOVEL);

            // The icon count comes from the total shovels owned after the purchase, not the number
            // bought, and is held to 30; owning 5 and buying 3 flies 8 icons.
            var iconCount = MathScript.instance.StringToNum(shovelTotal);
            if (iconCount > 30 || iconCount < 0)
            {
                iconCount = 30;
            }
            BundleRewardMovement.Instance.DoAnimRewardMovement(
                icon,
                Vector3.zero,
                (int)iconCount,
                TopBar.instance.shovelIcon.gameObject,
                0.2f, 0.5f, 0.3f,
                new RandomScaleUpAnim(2f),
                new MoveSplineAndFade(0.5f, 0.4f),
                new ZoomBounceAnim(TopBar.instance.shovelIcon, 5, 0.2f));
            if (!TutorialManager.Instance.HasDoneTutorial())
            {
                TutorialManager.Instance.DoNextStep();
            }

            //check quest
            DailyQuestManager.Instance.TriggerAction(GameDefine.Quest_Action.EXCHANGE_SHOVEL);

        }
    }
    public void DoGuideFocusClose()
    {
        // Locks every button under the dialog, then re-enables only the cancel button and focuses
        // it.
        TutorialManager.Instance.SetLockButtonsOfUI(this.transform, true);
        btn_cancel.enabled = true;
        TutorialManager.Instance.FocusUI(btn_cancel.GetComponent<RectTransform>(), true);
    }

    internal void DoGuideExchange()
    {
        TutorialManager.Instance.SetLockButtonsOfUI(this.transform, true);
        // Sets the count to one shovel before the player is pointed at the exchange button.
        MinShovel();
        btn_exchange.enabled = true;
        TutorialManager.Instance.FocusUI(btn_exchange.GetComponent<RectTransform>(), true);
    }
    public void OnClose()
    {
        // Releases the tutorial lock set by the guide methods before the dialog hides.
        TutorialManager.Instance.SetLockButtonsOfUI(transform, false);

        shovelEffect.SetActive(false);
        DialogManager.Instance.HideDialog(this);
        // next step
        if (!TutorialManager.Instance.HasDoneTutorial())
        {
            TutorialManager.Instance.DoNextStep();
        }
    }

}
