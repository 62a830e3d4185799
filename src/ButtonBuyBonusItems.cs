/*
 * Shows and sells one level of a bonus upgrade paid in shovels, whose amounts are strings compared
 * and subtracted through MathScript. Id 0 raises product earnings and id 1 discounts pots. SetUp
 * stores the level, price and bonus value, picks the icon and texts, and locks the button until
 * the previous level is bought. Update re-reads the shovel total every frame, so CheckCanBuy can
 * color the price and BuyBonus can compare against it. A successful purchase saves the bought flag
 * and bonus value, deducts the shovels and opens the upgrade dialog; too few shovels play a pulse
 * animation and then offer the shovel shop.
 */
using UnityEngine;
using TMPro;
using Simple_Utility_Template;
using UnityEngine.UI;
using DG.Tweening;

public class ButtonBuyBonusItems : MonoBehaviour
{
    public int id;
    private Button button;
    /// <summary>
    /// The getter fetches the Button component on first use when nothing has been assigned.
    /// </summary>
    public Button Button
    {
        get
        {
            if (button == null)
            {
                button = GetComponent<Button>();
            }
            return button;
        }
        set
        {
            button = value;
        }
    }

    [SerializeField]
    private TextMeshProUGUI bonusPriceText;
    [SerializeField]
    private TextMeshProUGUI nameBonusText;
    [SerializeField]
    private TextMeshProUGUI bonusDetailText;
    [SerializeField]
    private Image iconImg;
    [SerializeField]
    private GameObject buyPreBonusFirst;
    [SerializeField]
    private GameObject owned;

    private Sprite img;

    /// <summary>
    /// BuyBonus does nothing for levels at or above this value.
    /// </summary>
    private int levelMaxOfUpgradeID = 20;

    public int levelBonus;

    public int bonusValue;

    private string detailOutput;

    private string moreCheck;

    private bool isLock;

    private bool isBought;

    private bool isAnim;

    private float detailText;

    private string totalShovel;

    private string price;

    Transform num;

    void Awake ()
    {
        // Child objects are found by name; renaming any of them breaks these lookups.
        Button = GetComponent<Button>();
        buyPreBonusFirst = transform.Find("Lock").gameObject;
        owned = transform.Find("Owned").gameObject;
        num = transform.Find("num");
        bonusPriceText = num.GetChild(0).Find("lblPrice").GetComponent<TextMeshProUGUI>();
        iconImg = transform.Find("icon").GetComponent<Image>();
        nameBonusText = transform.Find("TextMeshPro Text (2)").GetComponent<TextMeshProUGUI>();
        bonusDetailText = transform.Find("TextMeshPro Text (1)").GetComponent<TextMeshProUGUI>();
        isAnim = false;
    }

    public void InitView ()
    {   
    }



    public void SetUp (int id, int level, string price, int bonus, bool bought)
    {
        
        this.id = id;
        isBought = bought;
        this.levelBonus = level;
        // CheckImg has to run before the sprite is assigned because it fills img. It uses level -
        // 1 in the key, so product level 3 loads "product_2".
        CheckImg();
        iconImg.sprite = img;
        this.price = price;
        this.bonusValue = bonus;
        bonusPriceText.text = MathScript.instance.FormatNumbers(price);
        this.Button.onClick.AddListener(() => {BuyBonus();});
        SetText(id, this.levelBonus);
        CheckPreLevelBought();
    }

    private void OnEnable ()
    {
        // Applies the cached bought state; OnDisable refreshes that state from saved data, so the
        // next enable shows the current state.
        CheckBought(isBought);
    }

    

    void Update ()
    {
        // BuyBonus compares against this value, so it reflects the total as of the last frame.
        totalShovel = DataAPIManager.instance.GetShovel();
        CheckCanBuy();
    }
    
    private void OnDisable ()
    {
        isBought = (DataAPIManager.instance.GetBonusData(id, this.levelBonus).isBought);        
    }

    private void CheckCanBuy ()
    {
        if (!isBought) {
            // A non-negative comparison result means the shovel total covers the price, shown by
            // the dark blue color; a shortfall turns the price red.
            if (MathScript.instance.Compares(totalShovel, price) >= 0) {
                bonusPriceText.color = new Color32(39, 79, 166, 255);
            } else {
                bonusPriceText.color = Color.red;
            }
        }
    }

    public void CheckBought (bool value)
    {
        if (!value) {
            Button.interactable = true;
            owned.SetActive(false);
            num.gameObject.SetActive(true);
        } else {
            Button.interactable = false;
            owned.SetActive(true);
            num.gameObject.SetActive(false);
            // Bought levels are moved to the end of their parent's child order.
            Button.transform.SetAsLastSibling();
        }
    }

    public void CheckPreLevelBought ()
    {
        isBought = (DataAPIManager.instance.GetBonusData(id, this.levelBonus).isBought);
        // A level above 1 unlocks only after the level below it is bought. For example, level 4
        // with level 3 unbought disables the button and shows "Buy level 3 first".
        if (levelBonus > 1) {
            bool preBonus = (DataAPIManager.instance.GetBonusData(id, this.levelBonus - 1).isBought);
            if (preBonus) {
                Button.enabled = true;
                buyPreBonusFirst.SetActive(false);
                isLock = false;
            } else {
                Button.enabled = false;
                buyPreBonusFirst.SetActive(true);
                buyPreBonusFirst.GetComponentInChildren<TextMeshProUGUI>().text = "Buy level " + (levelBonus - 1) + " first";
                isLock = true;
            }
        } else {
            if (!isBought) {
                Button.enabled = true;
                buyPreBonusFirst.SetActive(false);
                isLock = false;
            } else {
                // A bought level 1 keeps the lock overlay hidden but counts as locked, so it is
                // not reordered below.
                buyPreBonusFirst.SetActive(false);
                isLock = true;
            }
        }
        // An open, unbought level is moved to the sibling index equal to its id, so the product
        // entry comes first and the discount entry second.
        if (!isLock && !isBought) {
            switch (id)
            {
                case 0:
                    Button.transform.SetSiblingIndex(0);
                    break;
                case 1:
                    Button.transform.SetSiblingIndex(1);
                    break;
            }
        }
    }

    private void CheckImg ()
    {
        switch (id)
        {
            case 0:
                img = SimpleResourcesManager.Instance.GetSprite("product_" + (levelBonus - 1));
                break;
            case 1:
                img = SimpleResourcesManager.Instance.GetSprite("discount_" + (levelBonus - 1));
                break;
        }
    }

    private void SetText (int id, int level)
    {
        switch (id)
        {
            case 0:
                // At the configured maximum level, the title shows MAX instead of the number.
                if (level < ConfigManager.Instance.BonusConfig.GetLevelMaxOfBonus((GameDefine.UpdateID)id)) {
                    nameBonusText.text = "PRODUCT - LV." + level;
                } else {
                    nameBonusText.text = "PRODUCT - LV.MAX";
                }
                bonusDetailText.text = "Product earnings increase " + bonusValue + "%";
                break;
            case 1:
                if (level < ConfigManager.Instance.BonusConfig.GetLevelMaxOfBonus((GameDefine.UpdateID)id)) {
                    nameBonusText.text = "DISCOUNT - LVL." + level;
                } else {
                    nameBonusText.text = "DISCOUNT - LVL.MAX";
                }
                bonusDetailText.text = "All pots " + bonusValue + "% off";
                break;
        }
    }

    public void BuyBonus ()
    {
        if (levelBonus < levelMaxOfUpgradeID) {
            if (MathScript.instance.Compares(totalShovel, price) >= 0) {
                // The bought flag and bonus are saved before the shovels are deducted; the
                // deduction uses the total read by the last Update.
                DataAPIManager.instance.SaveBonusBought(id, this.levelBonus, true);
                switch (id)
                {
                    case 0:
                        DataAPIManager.instance.SaveBonusProduct(bonusValue);
                        break;
                    case 1:
                        DataAPIManager.instance.SaveBonusDiscount(bonusValue);
                        break;
                }
                CheckBought(true);
                GameplayView.instance.CheckBonusButton();
                totalShovel = MathScript.instance.Subtract(totalShovel, price);
                DataAPIManager.instance.SaveShovel(totalShovel);
                TopBar.instance.UpdateShovel();
                // Bonus values are recomputed after saving, and the tutorial advances a step if it
                // is still running.
                GameplayManager.Instance.UpdateBonusValue();
                if (!TutorialManager.Instance.HasDoneTutorial()) {
                    TutorialManager.Instance.DoNextStep();
                }
                DialogManager.Instance.ShowDialog(DialogIndex.uiUpgrade, new UpgradeDialogParam()
                {
                    id = id,
                    level = levelBonus
                });
                SimpleSoundManager.Instance.PlayMusic(GameDefine.SOUND_EVENT.buyingSuccess);
            } else {
                DontHaveMoneyAnim();
            }
        }
    }

    private void DontHaveMoneyAnim ()
    {
        // isAnim blocks a new pulse until the previous one has opened its dialog. The shortfall is
        // computed first as price minus shovels.
        if (!isAnim) {
            moreCheck = MathScript.instance.Subtract(price, totalShovel);
            isAnim = true;
            // The price badge grows to twice its size over 0.25 s, shrinks back after a 0.05 s
            // delay, and only then opens the shop prompt.
            num.DOScale(new Vector3(2f, 2f, 2f), 0.25f)
                .OnComplete(() =>
                {
                    num.transform.DOScale(new Vector3(1f,1f,1f), 0.25f).SetDelay(0.05f)
                            .OnComplete(() =>
                            {
                                DialogManager.Instance.ShowDialog(DialogIndex.uiConfirm, new ConfirmPopupParam(
                                        "SHOPPING",
                                        "You need " + moreCheck + " <sprite>icon_shovel</sprite> more\nWanna buy?",
                                        true,
                                        () =>
                                        {
                                            DialogManager.Instance.ShowDialog(DialogIndex.uiShop_Shovel);
                                        }
                                ));
                                isAnim = false;
                            });
                });
        }
    }

    private void SaveBonusInfo ()
    {
    }
}
