/*
 * Drives one boost entry in the shop. Setup loads the name, detail, gem price and duration from
 * the config and the saved BoostData, then wires the free (rewarded ad) and gem buttons. Both
 * buttons, plus promotion, offer and gameplay reward events, end in BuyBoost, which plays the cut
 * scene and sound and counts the daily quest action. For timed boosts, BuyBoost also raises
 * OnBoostActiveHandle and saves the purchase tick. While bought is set, Update runs TimeCountDown
 * every frame to show the remaining time; when the duration runs out it resets the entry and
 * raises OnBoostUnactiveHandle.
 */
using UnityEngine;
using TMPro;
using Simple_Utility_Template;
using UnityEngine.UI;
using System;
using System.Collections;

public class BoostItems : MonoBehaviour
{
    /// <summary>
    /// Static, so every listener hears every entry. Raised from BuyBoost with the boost id when a
    /// timed boost starts; the golden box never raises it.
    /// </summary>
    static public event BoostActiveHandle OnBoostActiveHandle;
    /// <summary>
    /// Raised from TimeCountDown with the boost id once a timed boost's duration has fully elapsed.
    /// </summary>
    static public event BoostUnactiveHandle OnBoostUnactiveHandle;
    [SerializeField] private Button freeButton;
    [SerializeField] private Button diamonButton;
    [SerializeField] private TextMeshProUGUI nameText;
    [SerializeField] private TextMeshProUGUI detailText;
    [SerializeField] private TextMeshProUGUI priceText;
    [SerializeField] private TextMeshProUGUI timeLimitText;
    private int id = 0;
    private BOOST_CONFIGData cf;
    private BoostData data;
    private bool bought = false;
    private bool isAds = false;
    private string nameBoost;
    private string detail;
    private long price;
    /// <summary>
    /// Duration in milliseconds, compared in TimeCountDown against the milliseconds elapsed since
    /// lastBuyBoost; extensions add baseTimeLimit to it.
    /// </summary>
    private ulong timeLimit;
    /// <summary>
    /// Purchase time in DateTime ticks, saved in BuyBoost and read back from the saved data on each
    /// countdown frame.
    /// </summary>
    private ulong lastBuyBoost;
    private ulong timeCount;
    private ulong baseTimeLimit;
    private float seconds = 0;

    void Awake ()
    {
        // Subscribed in Awake, before Setup assigns id, so each entry receives every purchase
        // event and BeeBoost filters by id.
        PromotionDialog.OnBuyBoostHandle += BeeBoost;
        OfferDialog.OnOfferBuyBoostHandle += BeeBoost;
        // Child objects are looked up by name and replace any serialized references; renaming a
        // child makes these lookups fail with a NullReferenceException.
        freeButton = transform.Find("btn_free").GetComponent<Button>();
        diamonButton = transform.Find("btn_gem").GetComponent<Button>();
        nameText = transform.Find("lblPrice").GetComponent<TextMeshProUGUI>();
        detailText = transform.Find("lblPrice (2)").GetComponent<TextMeshProUGUI>();
        priceText = diamonButton.transform.Find("TextMeshPro Text").GetComponent<TextMeshProUGUI>();
        timeLimitText = transform.Find("lblPrice (3)").GetComponent<TextMeshProUGUI>();
    }

    public void Setup (int id, BOOST_CONFIGData cf, BoostData data)
    {
        this.id = id;
        this.cf = cf;
        isAds = false;
        nameBoost = cf.Name;
        detail = cf.Detail;
        // A saved gem price of 0 falls back to the config price; otherwise the raised price saved
        // by BuyDiamonBoost is kept.
        if (data.gemPrice == 0) {
            price = cf.Price;
        } else {
            price = data.gemPrice;
        }
        baseTimeLimit = (ulong)cf.Time;
        timeLimit = data.limitTime;
        // A saved limit of 0 means the base duration from the config applies.
        if (timeLimit == 0) {
            timeLimit = baseTimeLimit;
        }
        bought = data.bought;
        nameText.text = nameBoost;
        detailText.text = detail;
        priceText.text = price.ToString();
        freeButton.onClick.AddListener(() => {BuyFreeBoost();});
        diamonButton.onClick.AddListener(() => {BuyDiamonBoost();});
        // A bought boost hides both purchase buttons and shows the countdown text instead.
        if (bought) {
            freeButton.gameObject.SetActive(false);
            diamonButton.gameObject.SetActive(false);
            timeLimitText.gameObject.SetActive(true);
        } else {
            freeButton.gameObject.SetActive(true);
            diamonButton.gameObject.SetActive(true);
            timeLimitText.gameObject.SetActive(false);
        }
        // Gameplay rewards reach this entry through RewardBoost, which uses the same id filter as
        // BeeBoost.
        GameplayManager.Instance.onGetRewardBoostHandle += RewardBoost;
    }

    void Update ()
    {
        if (bought) {
            TimeCountDown();
        }
    }

    private void BeeBoost (int id)
    {
        // Saved data is fetched for the event's id before the id check, so it holds another
        // boost's data when the ids differ.
        data = DataAPIManager.instance.GetBoostData(id);
        if (id == this.id) {
            if (!data.bought) {
                BuyBoost();
            } else {
                // An active boost is extended rather than restarted: with base 300000 ms and limit
                // 300000, the limit becomes 600000 from the same purchase tick, adding five
                // minutes to what remains.
                timeLimit += this.baseTimeLimit;
                DataAPIManager.instance.SaveBoostInfo(id, lastBuyBoost, timeLimit, bought);
            }
        }
    }

    private void RewardBoost (int id)
    {
        data = DataAPIManager.instance.GetBoostData(id);
        if (id == this.id) {
            if (!data.bought) {
                BuyBoost();
            } else {
                timeLimit += this.baseTimeLimit;
                DataAPIManager.instance.SaveBoostInfo(id, lastBuyBoost, timeLimit, bought);
            }
        }
    }

    private void BuyFreeBoost ()
    {
        // The golden box spawns boxes onto the shelf, so it is refused when every shelf location
        // is taken.
        if (id == (int)GameDefine.BoostID.GOLDEN_BOX && ShelftManager.instance.numPlant >= ShelftManager.instance.maxLocation) {
            TextNotify.Instance.ShowTextNotify(
                    "str_not_enough_space",
                    GameplayView.instance.NotifyPosition.position,
                    "#" + ColorUtility.ToHtmlStringRGBA(Color.green),
                    "",
                    1f
            );
            return;
        }
        // BuyBoost runs only when the ad callback reports that the reward was earned.
        AdsManager.Instance.ShowRewardedAds(
            (bool canGetReward) =>
            {
                Debug.Log("DEV -  Boost Item Reward!!!");
                if (canGetReward)
                {
                    BuyBoost();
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
            }
        );
    }

    private void BuyDiamonBoost ()
    {
        long diamon = DataAPIManager.instance.GetDiamon();
        if (id == (int)GameDefine.BoostID.GOLDEN_BOX) {
            if (ShelftManager.instance.numPlant < ShelftManager.instance.maxLocation) {
                if (diamon >= price) {
                    // Each gem purchase deducts the price, then raises the price by 1 and saves
                    // it. For example, 25 diamonds and a price of 10 leave 15 diamonds and a next
                    // price of 11.
                    diamon = diamon - price;
                    DataAPIManager.instance.SaveDiamon(diamon);
                    TopBar.instance.UpdateDiamon();
                    price ++;
                    DataAPIManager.instance.SaveBoostPrice(id, price);
                    priceText.text = price.ToString();
                    BuyBoost();
                } else {
                    // With too few diamonds, a confirm dialog offers to open the gem shop instead.
                    DialogManager.Instance.ShowDialog(DialogIndex.uiConfirm, new ConfirmPopupParam(
                            "SHOPPING",
                            "str_not_enough_diamond_ask_shop",
                            true,
                            () =>
                            {
                                DialogManager.Instance.ShowDialog(DialogIndex.uiShop_Gem);
                            }
                    ));
                }
            } else {
            TextNotify.Instance.ShowTextNotify(
                    "str_not_enough_space",
                    GameplayView.instance.NotifyPosition.position,
                    "#" + ColorUtility.ToHtmlStringRGBA(Color.green),
                    "",
                    1f
            );
            }
        } else {
            // Other boosts follow the same payment steps without the shelf space check.
            if (diamon >= price) {
                diamon = diamon - price;
                DataAPIManager.instance.SaveDiamon(diamon);
                TopBar.instance.UpdateDiamon();
                price ++;
                DataAPIManager.instance.SaveBoostPrice(id, price);
                priceText.text = price.ToString();
                BuyBoost();
            } else {
                DialogManager.Instance.ShowDialog(DialogIndex.uiConfirm, new ConfirmPopupParam(
                        "SHOPPING",
                        "str_not_enough_diamond_ask_shop",
                        true,
                        () =>
                        {
                            DialogManager.Instance.ShowDialog(DialogIndex.uiShop_Gem);
                        }
                ));
            }
        }
    }

    private Sprite SetImg (int id)
    {
        return SimpleResourcesManager.Instance.GetSprite("effect_" + id);
    }

    
    private void BuyBoost ()
    {
        seconds = 0;
        GameplayManager.Instance.ShowBoostCutScene((GameDefine.BoostID)id);
        // The sound event name is built from id + 1, so id 0 gives boostSoundCutScene1; Enum.Parse
        // throws if no member has that name.
        var soundEvent = (GameDefine.SOUND_EVENT)Enum.Parse(typeof(GameDefine.SOUND_EVENT), string.Format("boostSoundCutScene{0}", id + 1));
        SimpleSoundManager.Instance.PlayMusic(soundEvent);
        
        
        if (id == (int)GameDefine.BoostID.GOLDEN_BOX) {
            // The integer overload of Random.Range excludes the maximum, so 3 or 4 boxes are
            // created.
            int numBox = UnityEngine.Random.Range(3, 5);
            GameplayManager.Instance.CreateBoostBox(numBox);
            DailyQuestManager.Instance.TriggerAction(GameDefine.Quest_Action.USE_GOLDEN_BOX_BOOST);
        } else {
            // Switches on the config's boost id; ids without a case trigger no quest action.
            switch (cf.BOOSTID)
            {
                case GameDefine.BoostID.MEGA_TAP:
                    DailyQuestManager.Instance.TriggerAction(GameDefine.Quest_Action.USE_MEGA_TAP_BOOST);
                    break;
                case GameDefine.BoostID.SUPER_SPEED:
                    DailyQuestManager.Instance.TriggerAction(GameDefine.Quest_Action.USE_SPEED_BOOST);
                    break;
                case GameDefine.BoostID.ULTRA_MERGE:
                    DailyQuestManager.Instance.TriggerAction(GameDefine.Quest_Action.USE_ULTRAL_MERGE_BOOST);
                    break;
            }
            // Only timed boosts reach this point, mark themselves bought and save a start tick;
            // the golden box is used up at once.
            if (OnBoostActiveHandle != null) {
                OnBoostActiveHandle((GameDefine.BoostID)id);
            }
            bought = true;
            lastBuyBoost = (ulong)DateTime.Now.Ticks;
            DataAPIManager.instance.SaveBoostInfo(id, lastBuyBoost, timeLimit, bought);
        }
        // Both branches force a save, so the gem price and boost state persist immediately.
        DataAPIManager.instance.ForceSave();
        isAds = false;
    }

    /// <summary>
    /// Waits 0.5 s, then checks isAds again every 5 s until it is set, and finally invokes the
    /// optional callback.
    /// </summary>
    IEnumerator WaitForAds (Action callBack = null)
    {
        yield return new WaitForSeconds(0.5f);
        while (!isAds) {
            yield return new WaitForSeconds(5.0f);
            yield return null;
        } 
        if (callBack != null) {
            callBack();
        } 
    }

    private void TimeCountDown ()
    {
        freeButton.gameObject.SetActive(false);
        diamonButton.gameObject.SetActive(false);
        timeLimitText.gameObject.SetActive(true);
        // The start tick is re-read from saved data on every frame, so a saved change is picked up
        // on the next frame.
        BoostData boostData = DataAPIManager.instance.GetBoostData(id);
        lastBuyBoost = boostData.time;
        // The golden box has no duration, so no countdown runs for it.
        if (id != (int)GameDefine.BoostID.GOLDEN_BOX) {
            ulong span = (ulong)DateTime.Now.Ticks - lastBuyBoost;
            // Elapsed ticks are converted to milliseconds to match timeLimit. For example, 90000
            // ms elapsed against a limit of 300000 leaves 210 s, shown as "03m 30s".
            timeCount = span / TimeSpan.TicksPerMillisecond;
            if (timeCount >= timeLimit) {
                seconds = 0;
                timeLimitText.gameObject.SetActive(false);
                freeButton.gameObject.SetActive(true);
                diamonButton.gameObject.SetActive(true);
                bought = false;
                timeLimit = baseTimeLimit;
                // Expiry restores the base duration and saves a start time of 0, so the next
                // purchase starts a fresh timer.
                DataAPIManager.instance.SaveBoostInfo(id, 0, timeLimit, bought);
                if (OnBoostUnactiveHandle != null) {
                    OnBoostUnactiveHandle((GameDefine.BoostID)id);
                }
            } else {
                seconds = (float)(timeLimit - timeCount)/ 1000;
                string strTime = string.Empty;
                // Hours appear only from 3600 s upward. For example, 3725 s gives "1h ", leaving
                // 125 s, which shows as "02m 05s".
                if (seconds >= 3600) {
                    strTime += (int)seconds / 3600 + "h ";
                    seconds -= (int)(seconds / 3600) * 3600;
                }
                strTime += ((int)seconds / 60).ToString("00") + "m ";
                strTime += ((int)seconds % 60).ToString("00") + "s";
                timeLimitText.text = strTime;
            }
        }
    }
}
