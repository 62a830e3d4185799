using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop button for a pot of one level, bought with money, a watched ad or gems depending on the
/// player's highest plant level.
/// </summary>
public class ButtonBuyItems : MonoBehaviour
{
    public int level;
    public string price;
    public long diamonPrice;
    public bool isMoney;
    public bool isAdsBuy;

    private PriceTyceConfigData priceType;

    private Image icon;
    private TextMeshProUGUI levelText;
    private Transform priceInfo;
    private TextMeshProUGUI priceText;
    private Image priceIcon;
    private GameObject ads;

    public void InitView()
    {
        icon = transform.Find("icon").GetComponent<Image>();
        levelText = transform.Find("lblLevel").GetComponent<TextMeshProUGUI>();
        priceInfo = transform.Find("price");
        priceText = priceInfo.Find("lblPrice").GetComponent<TextMeshProUGUI>();
        priceIcon = priceInfo.Find("icon").GetComponent<Image>();
        ads = transform.Find("ads").gameObject;
        GetComponent<Button>().onClick.AddListener(BuyItem);
    }

    public void Setup(int level, string price, long diamonPrice, PriceTyceConfigData priceType)
    {
        this.level = level;
        this.price = price;
        this.diamonPrice = diamonPrice;
        this.priceType = priceType;
        icon.sprite = SimpleResourcesManager.Instance.GetSprite("pot_empty_" + level);
        levelText.text = "Level " + level;
        // The ad rotation reports a change without its level, so every button asks again.
        CheckRuleOffer.Instance.OnBtnBoostFreeHandle += (isAds) => CheckWayToBuy();
    }

    /// <summary>
    /// Money from the config's Moneyfrommaxlevel on, else an ad from its Adsfrommaxlevel on while
    /// the level's ad turn is on, else gems.
    /// </summary>
    public void CheckWayToBuy()
    {
        int maxLevel = DataAPIManager.instance.GetMaxLevel();
        isMoney = maxLevel >= priceType.Moneyfrommaxlevel;
        isAdsBuy = false;
        if (!isMoney && maxLevel >= priceType.Adsfrommaxlevel)
            CheckRuleOffer.Instance.CreatedButtonAds(level, (isAds) => isAdsBuy = isAds);
        else
            CheckRuleOffer.Instance.DeleteSaveAdsInfo(level);
        ads.SetActive(isAdsBuy);
        priceInfo.gameObject.SetActive(!isAdsBuy);
        priceIcon.sprite = SimpleResourcesManager.Instance.GetSprite(isMoney ? "production_currency" : "iap_currency");

        // A pot that was not for money at the start is announced once when it becomes so.
        if (isMoney && priceType.Moneyfrommaxlevel > 1 && !DataAPIManager.instance.GetPriceData(level).isHighlight)
        {
            DataAPIManager.instance.SavePriceHighlight(level, true);
            int maxGrade = GameplayManager.Instance.listTree.Count;
            CalculatorTreeConfigData current = ConfigManager.Instance.CalculatorTreeConfig.GetValueByLevel(level);
            CalculatorTreeConfigData max = ConfigManager.Instance.CalculatorTreeConfig.GetValueByLevel(maxGrade);
            float fillEarning = (float)(MathScript.instance.StringToNum(current.Productvalue) / MathScript.instance.StringToNum(max.Productvalue));
            HighlightBuyButton.Instance.Setup(level, price, diamonPrice, fillEarning, current.Time / max.Time);
        }
    }

    private void Update()
    {
        // The balance is read every frame so the price turns red while it can't be paid.
        if (isMoney)
        {
            string cost = GetMoneyPrice();
            priceText.text = MathScript.instance.FormatNumbers(cost);
            priceText.color = MathScript.instance.Compares(GameplayManager.Instance.allMoney, cost) >= 0 ? (Color)new Color32(39, 79, 166, 255) : Color.red;
        }
        else
        {
            priceText.text = diamonPrice.ToString();
            priceText.color = DataAPIManager.instance.GetDiamon() >= diamonPrice ? (Color)new Color32(39, 79, 166, 255) : Color.red;
        }
    }

    /// <summary>
    /// The money price less the discount upgrade's percent.
    /// </summary>
    private string GetMoneyPrice()
    {
        string discount = MathScript.instance.Quotient(MathScript.instance.Product(price, DataAPIManager.instance.GetBonusDiscount().ToString()), "100");
        return MathScript.instance.Subtract(price, discount);
    }

    public void BuyItem()
    {
        if (ShelftManager.instance.numPlant >= ShelftManager.instance.maxLocation)
        {
            TextNotify.Instance.ShowTextNotify(
                    "str_not_enough_space",
                    GameplayView.instance.NotifyPosition.position,
                    "#" + ColorUtility.ToHtmlStringRGBA(Color.green),
                    "",
                    1f
            );
            return;
        }
        if (isMoney)
        {
            string cost = GetMoneyPrice();
            if (MathScript.instance.Compares(GameplayManager.Instance.allMoney, cost) >= 0)
            {
                GameplayView.instance.UpdateMoney(MathScript.instance.Subtract(GameplayManager.Instance.allMoney, cost));
                BuyBox();
            }
        }
        else if (isAdsBuy)
        {
            AdsManager.Instance.ShowRewardedAds((bool canGetReward) =>
            {
                if (canGetReward)
                {
                    BuyBox();
                    CheckRuleOffer.Instance.BuyBoxAdsAction(level);
                }
                else
                {
                    TextNotify.Instance.ShowTextNotify(
                        "You must complete ads first",
                        GameplayView.instance.NotifyPosition.position,
                        "#" + ColorUtility.ToHtmlStringRGBA(Color.red),
                        "#" + ColorUtility.ToHtmlStringRGBA(Color.gray),
                        1f
                    );
                }
            });
        }
        else if (GameplayManager.Instance.PayDiamon(diamonPrice))
        {
            BuyBox();
        }
    }

    /// <summary>
    /// Each pot bought raises the money price by the level's base price.
    /// </summary>
    private void BuyBox()
    {
        price = MathScript.instance.Sum(price, DataAPIManager.instance.GetPriceData(level).basePrice);
        DataAPIManager.instance.SavePriceData(level, price);
        GameplayManager.Instance.CreateBox(level, false, false);
        CheckRuleOffer.Instance.CheckShowMoneySpeedOffer();
        DataAPIManager.instance.ForceSave();
        // Tutorial steps 1 and 3 wait for a pot to be bought.
        if (!TutorialManager.Instance.HasDoneTutorial())
        {
            int step = TutorialManager.Instance.GetCurrentStep();
            if (step == 1 || step == 3)
                TutorialManager.Instance.DoNextStep();
        }
    }

    public void ResetPrice()
    {
        price = DataAPIManager.instance.GetPriceData(level).basePrice;
        DataAPIManager.instance.SavePriceData(level, price);
    }
}
