/*
 * Drives the main gameplay screen. Awake resolves child UI by hierarchy name, OnSetup builds one
 * tree-buy button for each level from 1 to GetMaxLevel, one bonus row per bonus config entry and
 * one boost entry per existing boost child, and OnShow handles offline earnings, VIP checks and
 * banner placement. UpdateMoney and UpdateSunPerSecond format incoming string amounts and also
 * copy them into GameplayManager. CreateButton also runs on NewDialog.OnLevelHandel, and after
 * each button SetupFullStack picks the button that UpdateMoney uses for the offer money check.
 * Tutorial steps call the DoGuide and Focus methods to lock and highlight parts of this view.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameplayView : BaseView
{
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened view.
    /// </summary>
    public static GameplayView instance;

    [SerializeField]
    private List<GameObject> listMenu = new List<GameObject>();

    [SerializeField]
    private List<ButtonBuyItems> buttonBuyTreeList = new List<ButtonBuyItems>();

    [SerializeField]
    private List<ButtonBuyBonusItems> buttonBuyBonusList = new List<ButtonBuyBonusItems>();

    [SerializeField]
    private List<BoostItems> boostsList = new List<BoostItems>();

    [SerializeField] private TextMeshProUGUI moneyText;
    [SerializeField] private TextMeshProUGUI moneyPerSecondText;
    [SerializeField] private Transform listButton;
    [SerializeField] private RectTransform profitRect;
    /// <summary>
    /// Found under tabs in Awake; shown only once the tutorial is done, and bounced while a plant
    /// is dragged.
    /// </summary>
    public GameObject recycleBinRect;
    /// <summary>
    /// Keeps one drag from replaying the bounce: set on the first drag event, cleared when the drag
    /// ends.
    /// </summary>
    private bool recycleAnim;
    public string maxMoney;

    /// <summary>
    /// Scratch values overwritten by each CreateButton call.
    /// </summary>
    private PriceData priceData;

    /// <summary>
    /// Last button in buttonBuyTreeList that SetupFullStack found buyable with money or ads;
    /// UpdateMoney compares money against three times its price.
    /// </summary>
    private ButtonBuyItems maxPotBuyMoney;

    private GameObject buttonPrefab;
    private GameObject buttonBonusPrefab;
    private GameObject createButton;
    private GameObject createButtonBonus;
    private int maxLevel;
    private int level;

    private string price;
    private string basePrice;
    private long diamonPrice;

    [SerializeField] private Transform listBonus;
    private int idBonus;

    [SerializeField] private Transform listBoost;
    /// <summary>
    /// Starts at -1 and is incremented before each use, so the first boost child gets id 0.
    /// </summary>
    private int idBoost;
    private Button btnSpecial;
    private Button btnRank;
    private Image notifyIcon;
    private Transform panelBuy;
    private Transform panelUpgrade;
    private Transform tabUpgrade;
    private Transform panelPot;
    private Transform notifyPosition;
    public TabController tabController;
    private Image iconProductionCurrency;
    private Transform tabs;

    public Transform NotifyPosition
    {
        get
        {
            return notifyPosition;
        }
    }

    /// <summary>
    /// Every reference is resolved by child name, so a renamed or missing child makes Find return
    /// null and the chained GetComponent call throws.
    /// </summary>
    private void Awake()
    {
        instance = this;
        var panelProfit = this.transform.Find("profits");
        iconProductionCurrency = panelProfit.transform.Find("iconProductionCurrency").GetComponent<Image>();
        panelBuy = transform.Find("panel_buy");
        tabs = panelBuy.Find("tabs");
        panelPot = panelBuy.Find("panel_pot");
        // listButton, listBonus and listBoost are taken from the first HorizontalLayoutGroup under
        // each panel, replacing any serialized value.
        listButton = panelPot.GetComponentInChildren<HorizontalLayoutGroup>().transform;
        panelUpgrade = panelBuy.Find("panel_upgrade");
        listBonus = panelUpgrade.GetComponentInChildren<HorizontalLayoutGroup>().transform;
        var panelBoost = panelBuy.Find("panel_boost");
        listBoost = panelBoost.GetComponentInChildren<HorizontalLayoutGroup>().transform;
        tabController = panelBuy.Find("tabs").GetComponent<TabController>();
        tabUpgrade = tabController.transform.Find("tab_upgrades");
        btnSpecial = panelBuy.Find("btn_specials").GetComponent<Button>();
        btnRank = transform.Find("btn_leaderboard").GetComponent<Button>();
        btnRank.gameObject.SetActive(false);
        // HandleNavigationButtonClick dispatches on the button's GameObject name, so this listener
        // opens the specials dialog.
        btnSpecial.onClick.AddListener(() =>
        {
            HandleNavigationButtonClick(btnSpecial);
        });
        notifyIcon = btnSpecial.transform.Find("notify").GetComponent<Image>();
        notifyIcon.gameObject.SetActive(false);
        notifyPosition = panelBuy.Find("notifyPosition");
        profitRect = transform.Find("profits").GetComponent<RectTransform>();
        recycleBinRect = tabs.Find("RecycleBin").gameObject;
    }

    private void Start()
    {
        // Subscribed once per instance and removed when the view is destroyed.
        PlantNormal.OnDragHandle += OnPlantDrag;
    }

    private void OnDestroy()
    {
        PlantNormal.OnDragHandle -= OnPlantDrag;
    }

    /// <summary>
    /// The base class receives null rather than the incoming param, then the content is built.
    /// </summary>
    public override void OnSetup(ViewParam param = null)
    {
        base.OnSetup(null);
        InitGame();
    }

    private void InitGame()
    {
        idBonus = -1;
        idBoost = -1;
        // Both prefabs are loaded before any CreateButton or CreateBonusButton call, which
        // instantiate them.
        buttonPrefab = Resources.Load("ButtonBuyTree/ButtonBuy", typeof(GameObject)) as GameObject;
        buttonBonusPrefab = Resources.Load("Bonus/slot_bonus", typeof(GameObject)) as GameObject;

        maxLevel = DataAPIManager.instance.GetMaxLevel();
        maxMoney = DataAPIManager.instance.GetMaxMoney();
        // One button per level up to the saved maximum; with maxLevel 3, levels 1, 2 and 3 each
        // get a button.
        for (int i = 1; i <= maxLevel; i++)
        {
            CreateButton(i);
        }
        // Later level events add further buttons through the same CreateButton path.
        NewDialog.OnLevelHandel += CreateButton;
        

        // Each config entry supplies the row's id (UPDATEID) and level.
        for (int i = 0; i < ConfigManager.Instance.BonusConfig.dataArray.Length; i++)
        {
            BONUS_CONFIGData data = ConfigManager.Instance.BonusConfig.dataArray[i];
            CreateBonusButton((int)data.UPDATEID, data.Level);
        }

        // Boost entries already exist as children of listBoost; their ids follow child order, 0,
        // 1, 2 and so on.
        foreach (Transform item in listBoost)
        {
            idBoost += 1;
            BoostItems button = item.GetComponent<BoostItems>();
            button.Setup(idBoost, ConfigManager.Instance.BoostConfig.GetBoostInfoByID(idBoost), DataAPIManager.instance.GetBoostData(idBoost));
            boostsList.Add(button);
        }

        // Runs after the buttons exist, so UpdateMoney can already use maxPotBuyMoney for its
        // offer check.
        UpdateMoney(DataAPIManager.instance.GetMoney());
        UpdateSunPerSecond(DataAPIManager.instance.GetSunPerSecond());

        btnSpecial.gameObject.SetActive(FeatureUnlockManager.Instance.IsFeatureAvailable(GameDefine.FEATURE_ID.QUEST_ACHIEVEMENT));

        // The tabs' x offset depends on whether the special button is shown; with zero duration
        // the tween moves them without visible animation.
        if (!btnSpecial.gameObject.activeSelf)
        {
            tabs.GetComponent<RectTransform>().DOAnchorPosX(20f, 0f);
        }
        else
        {
            tabs.GetComponent<RectTransform>().DOAnchorPosX(54.4f, 0f);
        }

        if (TutorialManager.Instance.HasDoneTutorial())
        {
            recycleBinRect.SetActive(true);
        }
        else
        {
            recycleBinRect.SetActive(false);
        }
    }

    /// <summary>
    /// While dragging, the first event grows the bin to 1.4 over 0.25 s and then shrinks it back to
    /// 1; repeated true events do nothing until a false event resets recycleAnim.
    /// </summary>
    private void OnPlantDrag(bool isDragging)
    {
        if (isDragging)
        {
            if (!recycleAnim)
            {
                recycleAnim = true;
                recycleBinRect.transform.DOScale(1.4f, 0.25f).OnComplete(() =>
                {
                    recycleBinRect.transform.DOScale(1f, 0.25f);
                });
            }
        }
        else
        {
            recycleAnim = false;
        }
    }

    /// <summary>
    /// Ignored while notifyIcon is unset.
    /// </summary>
    internal void SetNotifyEnable(bool isEnable)
    {
        if (notifyIcon != null)
        {
            notifyIcon.gameObject.SetActive(isEnable);
        }
    }

    /// <summary>
    /// The value is a numeric string handled by MathScript. When Compares reports it above
    /// "999999", FormatNumbers abbreviates it; otherwise it is parsed and printed with digit
    /// grouping, e.g. "1500" becomes "1,500/s" in a culture that groups with commas. An empty
    /// string clears the label without the "/s" suffix.
    /// </summary>
    public void UpdateSunPerSecond(string moneyPerSec)
    {
        GameplayManager.Instance.moneyPerSec = moneyPerSec;
        if (moneyPerSec != string.Empty)
        {
            if (MathScript.instance.Compares(moneyPerSec, "999999") == 1)
            {
                moneyPerSecondText.text = MathScript.instance.FormatNumbers(moneyPerSec) + "/s";
            }
            else
            {
                moneyPerSecondText.text = MathScript.instance.StringToNum(moneyPerSec).ToString("n0") + "/s";
            }

        }
        else moneyPerSecondText.text = moneyPerSec;
    }

    /// <summary>
    /// The saved offline date is parsed with the invariant culture; a string that cannot be parsed
    /// makes DateTime.Parse throw before anything below runs.
    /// </summary>
    public override void OnShow()
    {
        base.OnShow();
        DateTime dateOff = DateTime.Parse(DataAPIManager.instance.GetDateOff(), System.Globalization.CultureInfo.InvariantCulture);
        ulong timeOff = DataAPIManager.instance.GetTimeOff();
        // The offline earnings dialog needs all three conditions: the clock past the saved date, a
        // non-zero offline time and a finished tutorial.
        if (DateTime.Now > dateOff && timeOff > 0 && TutorialManager.Instance.HasDoneTutorial())
        {
            DialogManager.Instance.ShowDialog(DialogIndex.uiEarning_Offline);
        }

        GameplayManager.Instance.InitGame();
        // VIP is known from here on: watch its expiry and offer its daily reward.
        VipWatcherManager.Instance.SetActive(true);
        if (LocalStatisticsTracker.Instance.Data.playerData.isVipUser)
            VipWatcherManager.Instance.CheckVipReward();
        // The banner stays off for VIP users and when the BANNER_ADS property equals 0; every
        // other case shows it.
        var isBannerAdsOff = (ConfigManager.Instance.GameProperties.GetValueOfProperties(GameDefine.GameProperty.BANNER_ADS) == 0);
        if (LocalStatisticsTracker.Instance.Data.playerData.isVipUser || isBannerAdsOff)
        {
            SetUpBannerAds(false);
        }
        else
        {
            SetUpBannerAds(true);
        }
    }

    /// <summary>
    /// Builds the buy button for one level. The base price is tree 1's Baseprice multiplied (via
    /// MathScript.Product) by that level's Newprice factor. Save data for the level is created and
    /// then read back; a saved price equal to "0" counts as unset, so the base price is used and
    /// saved.
    /// </summary>
    public void CreateButton(int level)
    {
        // A missing price-type config is only logged; execution continues.
        if (ConfigManager.Instance.PriceTyceConfig == null)
        {
            Debug.Log("Null PricType Config");
        }

        basePrice = MathScript.instance.Product(ConfigManager.Instance.TreeConfig.GetTreeInfoByID(1).Baseprice, ConfigManager.Instance.CalculatorTreeConfig.GetValueByLevel(level).Newprice);
        createButton = Instantiate(buttonPrefab);
        createButton.transform.SetParent(listButton, false);
        // The button joins buttonBuyTreeList before SetupFullStack runs below, so the new button
        // takes part in that pass.
        buttonBuyTreeList.Add(createButton.GetComponent<ButtonBuyItems>());
        DataAPIManager.instance.CreatePriceSaveData(level, basePrice);

        priceData = DataAPIManager.instance.GetPriceData(level);
        price = priceData.price;

        if (MathScript.instance.Compares(price, "0") == 0)
        {
            price = basePrice;
            DataAPIManager.instance.SavePriceData(level, price);
        }

        createButton.GetComponent<ButtonBuyItems>().InitView();
        diamonPrice = ConfigManager.Instance.GemLevelConfig.GetPriceByLevel(level);
        createButton.GetComponent<ButtonBuyItems>().Setup(level, price, diamonPrice, ConfigManager.Instance.PriceTyceConfig.GetInfoByLevel(level));
        SetupFullStack();
        // During the tutorial, creating a button while it is on step 6 or 11 advances it.
        if (!TutorialManager.Instance.HasDoneTutorial())
        {
            if (TutorialManager.Instance.GetCurrentStep() == 6 || TutorialManager.Instance.GetCurrentStep() == 11)
                TutorialManager.Instance.DoNextStep();
        }
    }

    /// <summary>
    /// Re-checks every tree button's buying mode. maxPotBuyMoney ends as the last button in list
    /// order with isMoney or isAdsBuy set; if none match, it keeps its earlier value.
    /// </summary>
    public void SetupFullStack()
    {
        foreach (ButtonBuyItems item in buttonBuyTreeList)
        {
            item.CheckWayToBuy();
            if (item.isMoney || item.isAdsBuy)
            {
                maxPotBuyMoney = item;
            }
        }
    }

    /// <summary>
    /// Builds one bonus row. Its save data is created, then read back; isBought always comes from
    /// the save, while price and bonus fall back to config when the saved price is "0".
    /// </summary>
    public void CreateBonusButton(int id, int level)
    {
        string price = string.Empty;
        int bonus = 0;
        bool isBought = false;

        createButtonBonus = Instantiate(buttonBonusPrefab, listBonus);
        buttonBuyBonusList.Add(createButtonBonus.GetComponent<ButtonBuyBonusItems>());

        DataAPIManager.instance.CreateBonusData(id, level);

        BonusData bonusData = DataAPIManager.instance.GetBonusData(id, level);
        price = bonusData.price;
        bonus = bonusData.bonus;
        isBought = bonusData.isBought;

        if (MathScript.instance.Compares(bonusData.price, "0") == 0)
        {
            // The config lookup uses the level stored in the save data, and the config Price and
            // Benefit are saved so the next load reads them from the save.
            BONUS_CONFIGData bonusConfigData = ConfigManager.Instance.BonusConfig.GetBonusByIdAndLevel(id, bonusData.level);
            price = bonusConfigData.Price;
            bonus = (int)bonusConfigData.Benefit;
            DataAPIManager.instance.SaveBonusInfo(id, bonusData.level, price, bonus);
        }

        createButtonBonus.GetComponent<ButtonBuyBonusItems>().InitView();
        createButtonBonus.GetComponent<ButtonBuyBonusItems>().SetUp(id, level, price, bonus, isBought);
        // The row's OnEnable ran before SetUp, so its saved state is shown here.
        createButtonBonus.GetComponent<ButtonBuyBonusItems>().CheckBought(isBought);
    }

    public void ResetGame()
    {
        // ResetProtocol is passed as the callback of the save reset.
        DataAPIManager.instance.ResetTreeSaveAll(ResetProtocol);
    }

    /// <summary>
    /// Clears the scene side of a reset: despawns pooled plants, frees shelf slots and resets every
    /// tree button's price.
    /// </summary>
    private void ResetProtocol()
    {
        PoolPlant.instance.DeSpawnAll();
        ShelftManager.instance.ResetLocationCheckPlant();
        foreach (ButtonBuyItems item in buttonBuyTreeList)
        {
            item.ResetPrice();
        }
    }

    public void CheckBonusButton()
    {
        foreach (ButtonBuyBonusItems item in buttonBuyBonusList)
        {
            item.CheckPreLevelBought();
        }
    }

    /// <summary>
    /// Activates only the entry at index and deactivates the rest; an index outside the list hides
    /// every entry.
    /// </summary>
    public void ChangeMenuButton(int index)
    {
        for (int i = 0; i < listMenu.Count; i++)
        {
            if (i == index)
            {
                listMenu[i].SetActive(true);
            }
            else
            {
                listMenu[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Copies the amount to GameplayManager and plays a short bounce on the label on every call.
    /// The abbreviation threshold here is "9999999", higher than the per-second label's.
    /// </summary>
    public void UpdateMoney(string money)
    {
        GameplayManager.Instance.allMoney = money;
        ZoomBounceAnim zoomBounceAnim = new ZoomBounceAnim(Vector3.one, 5, 0.2f);
        zoomBounceAnim.DoAnim(moneyText.transform, 0.2f);
        if (money != string.Empty)
        {
            if (MathScript.instance.Compares(money, "9999999") == 1)
            {
                moneyText.text = MathScript.instance.FormatNumbers(money);
            }
            else
            {
                moneyText.text = MathScript.instance.StringToNum(money).ToString("n0");
            }
        }
        else
            moneyText.text = money;
        // Offer rule: when money is at least three times the chosen button's price,
        // isCheckMoneyPass becomes false, otherwise true. With a price of "100" the limit is
        // "300", so money "250" sets it true. Nothing changes while no button has been chosen.
        if (maxPotBuyMoney != null)
        {
            if (MathScript.instance.Compares(money, MathScript.instance.Product(maxPotBuyMoney.price, "3")) >= 0)
            {
                CheckRuleOffer.Instance.isCheckMoneyPass = false;
            }
            else
            {
                CheckRuleOffer.Instance.isCheckMoneyPass = true;
            }
        }
    }

    public Transform GetCollectingMovingTarget()
    {
        return moneyText.transform;
    }

    public Transform GetRecycleBin()
    {
        return recycleBinRect.transform;
    }

    /// <summary>
    /// Matches on the GameObject name, so these strings must equal the hierarchy names; other names
    /// do nothing.
    /// </summary>
    private void HandleNavigationButtonClick(Button btn)
    {
        switch (btn.name)
        {
            case "btn_specials":
                {
                    DialogManager.Instance.ShowDialog(DialogIndex.uiSpecials);
                    break;
                }
            case "btn_leaderboard":
                {
                    DialogManager.Instance.ShowDialog(DialogIndex.uiLeaderBoard);
                    break;
                }
        }
    }

    /// <summary>
    /// panel_buy is raised to an anchored y of 75 while the banner shows and returns to 0 when it
    /// is hidden.
    /// </summary>
    public void SetUpBannerAds(bool isBannerAvailable)
    {
        if (isBannerAvailable)
        {
            AdsManager.Instance.ShowBanner();
            panelBuy.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 75);
        }
        else
        {
            AdsManager.Instance.HideBanner();
            panelBuy.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
        }
    }

    /// <summary>
    /// Locks every button under this view, then highlights the buy button at index, which must lie
    /// within buttonBuyTreeList.
    /// </summary>
    internal void FocusButtonCreatePlant(int index)
    {
        TutorialManager.Instance.SetLockButtonsOfUI(transform, true);
        TutorialManager.Instance.FocusUI(buttonBuyTreeList[index].GetComponent<RectTransform>());
    }

    internal void DoGuideMerge()
    {
        TutorialManager.Instance.SetLockButtonsOfUI(transform, true);
        TutorialManager.Instance.FocusArea(new Vector3(0, 2f, 0f), 4f);
    }

    /// <summary>
    /// After the lock, only the first bonus row's Button is re-enabled; the scroll view is frozen
    /// so the highlighted row stays in place until DoGuideFocusButtonPot re-enables it. At least
    /// one bonus row must exist.
    /// </summary>
    internal void DoGuideBuyBonus()
    {
        TutorialManager.Instance.SetLockButtonsOfUI(transform, true);
        ButtonBuyBonusItems[] bonusItems = panelUpgrade.GetComponentsInChildren<ButtonBuyBonusItems>();
        bonusItems[0].GetComponent<Button>().enabled = true;
        TutorialManager.Instance.FocusUI(bonusItems[0].GetComponent<RectTransform>());
        panelUpgrade.GetComponentInChildren<ScrollRect>().enabled = false;
    }

    internal void DoGuideFocusBonus()
    {
        TutorialManager.Instance.SetLockButtonsOfUI(transform, true);
        Button btn = tabUpgrade.GetComponent<Button>();
        btn.enabled = true;
        // A listener is added on each call; it advances the tutorial on tab clicks until the
        // tutorial is done.
        btn.onClick.AddListener(() =>
        {
            if (!TutorialManager.Instance.HasDoneTutorial())
                TutorialManager.Instance.DoNextStep();
        });
        TutorialManager.Instance.FocusUI(tabUpgrade.GetComponent<RectTransform>());
    }

    /// <summary>
    /// Undoes the DoGuideBuyBonus scroll freeze and the button lock, then returns to tab 0.
    /// </summary>
    internal void DoGuideFocusButtonPot()
    {
        panelUpgrade.GetComponentInChildren<ScrollRect>().enabled = true;
        TutorialManager.Instance.SetLockButtonsOfUI(transform, false);
        tabController.SwitchTab(0);
        TutorialManager.Instance.SetLockButtonsOfUI(transform, false);
    }

    internal void ShowRankButton()
    {

    }

    /// <summary>
    /// Unlike InitGame, the tab shift here animates over 0.5 s and always uses the shown-button
    /// offset.
    /// </summary>
    internal void ShowSpecialButton()
    {
        btnSpecial.gameObject.SetActive(FeatureUnlockManager.Instance.IsFeatureAvailable(GameDefine.FEATURE_ID.QUEST_ACHIEVEMENT));
        tabs.GetComponent<RectTransform>().DOAnchorPosX(54.4f, 0.5f);
    }
}
