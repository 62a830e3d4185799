/*
 * Decides when to show boost offers and switches boost buttons in and out of ads mode, all timed
 * by seconds counted from Start. Once the tutorial is done, Update calls TimePlaying each frame.
 * It refreshes seconds and the canPass gate first, then runs the box, speed, merge and tap offer
 * checks and the ads cycle in that order. The public CheckShowMoneySpeedOffer,
 * BeginCheckMergeOffer and BeginTapOffer calls count events toward the speed, merge and tap
 * offers. BoostItems events mark boosts as running, so no offer countdown starts for a boost
 * already active. Offers open as uiOffer dialogs carrying the boost's config, and ads state
 * changes go out through OnBtnBoostFreeHandle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Simple_Utility_Template;

/// This is the director manager
/// At any given time there can only be one CheckRuleOffer in a scene.
/// CheckRuleOffer implements the singleton pattern and as such it is also a MonoBehavior
/// Check time--> Create BTN FREE--> Check Rules of Offer--> Show Offer
public class CheckRuleOffer : Singleton_Template<CheckRuleOffer>
{
    /// <summary>
    /// Handle event BTN boost free
    /// </summary>
    public event BtnBoostFreeHandle OnBtnBoostFreeHandle;

    public CheckRuleOffer() : base()
    {
        OnBtnBoostFreeHandle = null;
    }

    #region
    //Cac bien dung de set time cho moi boost
    [SerializeField] private float timeBoxDelay;
    [SerializeField] private float timeMoneyDelay;
    [SerializeField] private float timeMergeDelay;
    [SerializeField] private float timeTapDelay;
    /// <summary>
    /// Active values are windows and Delay values are cooldowns, in the same unit as seconds.
    /// SetupConfig overwrites the inspector values for each boost ID it handles.
    /// </summary>
    [SerializeField] private int timeBoxActive;
    [SerializeField] private int timeMergeActive;
    [SerializeField] private int timeTapActive;
    /// <summary>
    /// Time begin gameplay from after player begin tutorial
    /// </summary>
    public double seconds;
    int timeBox = 0;

    /// <summary>
    /// Boolean flag check when plant has been created
    /// </summary>
    public bool isPlantCreate;

    //Time Offer Box save
    public double offerBoxTimeSave;
    /// <summary>
    /// Each holds the seconds value where its offer's current window or cooldown began; a check
    /// fires once seconds reaches this value plus the matching Active or Delay length.
    /// </summary>
    public double offerMoneyTimeSave;
    public double offerMergeTimeSave;
    public double offerTapTimeSave;

    //Bool flag check when player see offer box
    private bool showedBoxOffer;
    /// <summary>
    /// Boolean flag check when player see offer
    /// </summary>
    public bool showedOffer;

    //Bool flag check when player see offer Action
    private bool showSpeedOffer;
    private bool showMergeOffer;
    private bool showTapOffer;

    //Check time start and kill offer
    public int numBoxAfterShowedMoneyOffer;
    /// <summary>
    /// Thresholds from config: calls of CheckShowMoneySpeedOffer needed to rearm the speed offer,
    /// and merges or taps within one window needed to trigger the merge or tap offer.
    /// </summary>
    public int numMergeActiveOffer;
    public int numTapActiveOffer;

    //Check num
    private int numBoxBought;
    private int numPotMerge;
    private int numTap;

    //Check boost active
    private bool moneyBoostActive;
    private bool mergeBoostActive;
    private bool tapBoostActive;

    // Check for offer action
    private bool startMergeCountDown;
    private bool startTapCountDown;
    private bool startMoneyCountDown;
    /// <summary>
    /// Stays true from the moment the merge offer triggers until CloseMergeHandle. While it is set,
    /// CheckOrderDialogActive hides the merge offer behind busy dialogs and shows it again
    /// afterwards.
    /// </summary>
    private bool isMergeOfferActived;
    /// <summary>
    /// Rolled with Random.Range(1, 101), whose integer upper bound is exclusive, so the value is 1
    /// to 100. ActiveMoneyOffer shows the speed offer only above 50, a 50 in 100 chance.
    /// </summary>
    private int numRandom;

    /// <summary>
    /// The ads save information
    /// </summary>
    private GameObject saveAdsInfo;
    /// <summary>
    /// Filled from the ADS_ACTION row: how long a button stays in ads mode, and how long it stays
    /// out of it.
    /// </summary>
    private float timeShowAds;
    private float timeOffAds;

    /// <summary>
    /// One SaveAdsActionInfo per boost level, each on a child object instantiated from the
    /// SaveAdsInfo prefab; CheckAdsForBoxBoost cycles every entry each frame.
    /// </summary>
    public List<SaveAdsActionInfo> listSaveAdsButton = new List<SaveAdsActionInfo>();
    #endregion

    #region UNITY-EVENT
    private OfferConfigData[] cf;
    void Awake()
    {
        // ConfigManager must already hold the offer config when this Awake runs.
        cf = ConfigManager.Instance.OfferConfig.dataArray;
        saveAdsInfo = Resources.Load("Prefab/SaveAdsInfo", typeof(GameObject)) as GameObject;
        SetupConfig();
    }

    private void SetupConfig()
    {
        // Rows with an ID not handled below are ignored, and if two rows share an ID the later one
        // wins. SUPER_SPEED reads no Timeactive because its offer is decided by a random roll, not
        // by a window.
        foreach (var config in cf)
        {
            switch (config.BOOSTID)
            {
                case GameDefine.BoostID.GOLDEN_BOX:
                    timeBoxActive = config.Timeactive;
                    timeBoxDelay = config.Timedelay;
                    break;
                case GameDefine.BoostID.SUPER_SPEED:
                    timeMoneyDelay = config.Timedelay;
                    numBoxAfterShowedMoneyOffer = config.Valuelimittoactive;
                    break;
                case GameDefine.BoostID.ULTRA_MERGE:
                    timeMergeActive = config.Timeactive;
                    timeMergeDelay = config.Timedelay;
                    numMergeActiveOffer = config.Valuelimittoactive;
                    break;
                case GameDefine.BoostID.MEGA_TAP:
                    timeTapActive = config.Timeactive;
                    timeTapDelay = config.Timedelay;
                    numTapActiveOffer = config.Valuelimittoactive;
                    break;
                case GameDefine.BoostID.ADS_ACTION:
                    timeShowAds = config.Timeactive;
                    timeOffAds = config.Timedelay;
                    break;
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        // The handlers flag a running SUPER_SPEED, ULTRA_MERGE or MEGA_TAP boost, which keeps that
        // boost's offer from starting a countdown.
        BoostItems.OnBoostActiveHandle += CheckBoostActive;
        BoostItems.OnBoostUnactiveHandle += CheckBoostUnactive;

        // Baseline for seconds: time counts from this Start, not from when the tutorial finished,
        // though it is only read once the tutorial is done.
        newTimeOnline = (ulong)DateTime.Now.Ticks;
    }

    // Update is called once per frame
    void Update()
    {
        TimePlaying();
    }

    void CheckBoostActive(GameDefine.BoostID id)
    {
        switch (id)
        {
            case GameDefine.BoostID.SUPER_SPEED:
                moneyBoostActive = true;
                break;
            case GameDefine.BoostID.ULTRA_MERGE:
                mergeBoostActive = true;
                break;
            case GameDefine.BoostID.MEGA_TAP:
                tapBoostActive = true;
                break;
            // Other IDs, GOLDEN_BOX among them, change no flag.
            default:
                break;
        }
    }

    void CheckBoostUnactive(GameDefine.BoostID id)
    {
        switch (id)
        {
            case GameDefine.BoostID.SUPER_SPEED:
                moneyBoostActive = false;
                break;
            case GameDefine.BoostID.ULTRA_MERGE:
                mergeBoostActive = false;
                break;
            case GameDefine.BoostID.MEGA_TAP:
                tapBoostActive = false;
                break;
            default:
                break;
        }
    }
    #endregion

    /// <summary>
    /// newTimeOnline is the DateTime tick count taken in Start; onlineTime is the elapsed whole
    /// milliseconds.
    /// </summary>
    ulong newTimeOnline, onlineTime;
    /// <summary>
    /// Get time chơi từ khi hoàn thành tutorial
    /// </summary>
    public void TimePlaying()
    {
        if (TutorialManager.Instance.HasDoneTutorial())
        {
            // Ticks are 100 ns each, so 25,000,000 elapsed ticks give onlineTime 2,500 ms and
            // seconds 2.5. The division by 1000.0f is done in float before the result widens to
            // double.
            ulong diff = ((ulong)DateTime.Now.Ticks - newTimeOnline);
            onlineTime = diff / TimeSpan.TicksPerMillisecond;
            seconds = onlineTime / 1000.0f;

            // CheckOrderDialogActive must run first, because it sets canPass and showedOffer,
            // which the box check reads in this same frame.
            CheckOrderDialogActive();
            CheckShowOfferBox();
            ActiveMoneyOffer();
            CheckSuperMergeOffer();
            CheckTapOffer();

            CheckAdsForBoxBoost();
        }
    }

    /// <summary>
    /// isCheckMoneyPass is only read here. While it is false, canPass stays false and no box,
    /// speed, merge or tap offer can start, though countdowns already running still finish.
    /// </summary>
    public bool isCheckMoneyPass;
    public bool canPass;

    // check dialog shown offer
    void CheckOrderDialogActive()
    {
        if (isCheckMoneyPass)
        {
            canPass = true;
            // Any listed dialog, a running highlight animation or an unlock cutscene counts as
            // busy. uiOffer is not in the list, so an open offer does not block the gate.
            if (!DialogManager.Instance.IsDialogVisible(DialogIndex.uiSpecials) &&
                    !DialogManager.Instance.IsDialogVisible(DialogIndex.uiLeaderBoard) &&
                    !DialogManager.Instance.IsDialogVisible(DialogIndex.uiEarning_Offline) &&
                    !DialogManager.Instance.IsDialogVisible(DialogIndex.uiGarden_Profile) &&
                    !DialogManager.Instance.IsDialogVisible(DialogIndex.uiLevel_Up) &&
                    !DialogManager.Instance.IsDialogVisible(DialogIndex.uiLoading) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiNew) &&
                    !DialogManager.Instance.IsDialogVisible(DialogIndex.uiPromotion) &&
                    !DialogManager.Instance.IsDialogVisible(DialogIndex.uiRating) &&
                    !DialogManager.Instance.IsDialogVisible(DialogIndex.uiShop_Gem) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiShop_Shovel) &&
                    !DialogManager.Instance.IsDialogVisible(DialogIndex.uiUnlock) &&
                    !DialogManager.Instance.IsDialogVisible(DialogIndex.uiUpgrade) && !HighlightBuyButton.Instance.isAnim && !UnlockAnimManager.Instance.isCutScene)
            {
                // A merge offer still marked active is shown again on each free frame and hidden
                // on each busy frame, so it gives way to other dialogs and comes back after them.
                showedOffer = false;
                if (isMergeOfferActived)
                {
                    ShowMergeOffer();
                }
            }
            else
            {
                showedOffer = true;
                if (isMergeOfferActived)
                {
                    HideMergeOffer();
                }
            }
        }
        else
        {
            canPass = false;
        }

    }
    //Check time start and show offer box
    void CheckShowOfferBox()
    {
        // Box offer cycle: while not shown, timeBoxActive seconds with no plant created and no
        // other offer showing trigger it, so with save 10 and timeBoxActive 60 it shows at seconds
        // 70. After it shows, timeBoxDelay seconds must pass before the cycle starts again.
        if (canPass)
        {
            if (!showedBoxOffer)
            {
                if (!isPlantCreate && !showedOffer)
                {
                    if (seconds >= (offerBoxTimeSave + timeBoxActive))
                    {
                        BoxOfferAction();
                        offerBoxTimeSave = seconds;
                    }
                }
                else
                {
                    // A new plant or another offer restarts the quiet window from now and uses up
                    // the isPlantCreate flag.
                    offerBoxTimeSave = seconds;
                    isPlantCreate = false;
                }

            }
            else
            {
                if (seconds >= (offerBoxTimeSave + timeBoxDelay))
                {
                    offerBoxTimeSave = seconds;
                    showedBoxOffer = false;
                }
            }
        }
    }
    void BoxOfferAction()
    {
        // The dialog gets the GOLDEN_BOX boost config. Setting showedBoxOffer moves
        // CheckShowOfferBox into its cooldown branch.
        OfferDialogParam param = new OfferDialogParam()
        {
            cfData = ConfigManager.Instance.BoostConfig.GetBoostInfoByID((int)GameDefine.BoostID.GOLDEN_BOX)
        };
        DialogManager.Instance.ShowDialog(DialogIndex.uiOffer, param);
        showedBoxOffer = true;
        showedOffer = true;

    }
    //check time active boost cho Speed Offer
    public void CheckShowMoneySpeedOffer()
    {
        // Each call either rolls for the speed offer or, while the boost runs or the offer waits
        // to be rearmed, counts toward rearming it.
        if (TutorialManager.Instance.HasDoneTutorial() && canPass)
        {
            // With no boost running and the offer not shown, the countdown starts and every call
            // rolls again, so each call is a fresh 50 in 100 chance for ActiveMoneyOffer.
            if (!moneyBoostActive && !showSpeedOffer)
            {
                if (!startMoneyCountDown)
                {
                    startMoneyCountDown = true;
                    numRandom = UnityEngine.Random.Range(1, 101);
                }
                else
                {
                    numRandom = UnityEngine.Random.Range(1, 101);
                }
            }
            else
            {
                // After ActiveMoneyOffer ends the countdown, calls are counted. With
                // numBoxAfterShowedMoneyOffer 3, calls one to three raise numBoxBought to 3 and
                // the fourth clears showSpeedOffer, so the offer can roll again.
                if (!startMoneyCountDown)
                {
                    if (numBoxBought < numBoxAfterShowedMoneyOffer)
                    {
                        numBoxBought++;
                    }
                    else
                    {
                        showSpeedOffer = false;
                        numBoxBought = 0;
                    }
                }
            }
        }
    }
    void ActiveMoneyOffer()
    {
        // Runs every frame regardless of canPass. A roll of 50 or less shows nothing and leaves
        // the countdown on until the next roll. Once the offer shows, the countdown ends
        // timeMoneyDelay seconds later while showSpeedOffer stays set.
        if (startMoneyCountDown)
        {
            if (!showSpeedOffer)
            {
                if (numRandom > 50)
                {
                    OfferDialogParam param = new OfferDialogParam()
                    {
                        cfData = ConfigManager.Instance.BoostConfig.GetBoostInfoByID((int)GameDefine.BoostID.SUPER_SPEED)
                    };
                    DialogManager.Instance.ShowDialog(DialogIndex.uiOffer, param);
                    showSpeedOffer = true;
                    showedOffer = true;
                    offerMoneyTimeSave = seconds;
                }
            }
            else
            {
                if (seconds >= (offerMoneyTimeSave + timeMoneyDelay))
                {
                    numBoxBought = 0;
                    startMoneyCountDown = false;
                }
            }
        }
    }
    //Check time active boost cho Merge Offer
    public void BeginCheckMergeOffer()
    {
        // The first counted merge opens a window at the current seconds, and later merges only add
        // to the count. Nothing is counted while an ULTRA_MERGE boost runs or its offer is shown.
        if (canPass)
        {
            if (!mergeBoostActive && !showMergeOffer)
            {
                if (!startMergeCountDown)
                {
                    startMergeCountDown = true;
                    offerMergeTimeSave = seconds;
                    numPotMerge++;
                }
                else
                {
                    numPotMerge++;
                }
            }
        }
    }
    void CheckSuperMergeOffer()
    {
        if (startMergeCountDown)
        {
            if (!showMergeOffer)
            {
                // Reaching numMergeActiveOffer merges within timeMergeActive seconds of the first
                // merge shows the offer. With values 10 and 5, five merges within 10 seconds
                // trigger it; otherwise the count is zeroed when the window ends.
                if (seconds < (offerMergeTimeSave + timeMergeActive))
                {
                    if (numPotMerge >= numMergeActiveOffer)
                    {
                        isMergeOfferActived = true;
                        // Restarting the save time here makes the cooldown below count from the
                        // moment the offer showed.
                        offerMergeTimeSave = seconds;
                        showMergeOffer = true;
                        ShowMergeOffer();
                    }
                }
                else
                {
                    numPotMerge = 0;
                    startMergeCountDown = false;
                }
            }
            else
            {
                // After timeMergeDelay seconds the offer may trigger again; isMergeOfferActived is
                // left for CloseMergeHandle to clear.
                if (seconds >= (offerMergeTimeSave + timeMergeDelay))
                {
                    Debug.Log(offerMergeTimeSave + timeMergeDelay);
                    showMergeOffer = false;
                    numPotMerge = 0;
                    startMergeCountDown = false;
                }
            }

        }
    }
    void ShowMergeOffer()
    {
        OfferDialogParam param = new OfferDialogParam()
        {
            cfData = ConfigManager.Instance.BoostConfig.GetBoostInfoByID((int)GameDefine.BoostID.ULTRA_MERGE)
        };
        DialogManager.Instance.ShowDialog(DialogIndex.uiOffer, param);
        showedOffer = true;
    }
    void HideMergeOffer()
    {

        DialogManager.Instance.HideDialog(DialogIndex.uiOffer);
    }
    /// <summary>
    /// Clears the re-show flag and the merge count. The cooldown flags stay set until
    /// CheckSuperMergeOffer releases them.
    /// </summary>
    public void CloseMergeHandle()
    {
        isMergeOfferActived = false;
        numPotMerge = 0;
    }

    //Check time active boost cho Tap Offer
    public void BeginTapOffer()
    {
        // Same window scheme as for merges, using timeTapActive, numTapActiveOffer and
        // timeTapDelay.
        if (canPass)
        {
            if (!tapBoostActive && !showTapOffer)
            {
                if (!startTapCountDown)
                {
                    startTapCountDown = true;
                    offerTapTimeSave = seconds;
                    numTap++;
                }
                else
                {
                    numTap++;
                }
            }
        }
    }
    /// <summary>
    /// The tap offer has no re-show flag, so CheckOrderDialogActive never hides it or shows it
    /// again.
    /// </summary>
    void CheckTapOffer()
    {
        if (startTapCountDown)
        {
            if (!showTapOffer)
            {
                if (seconds < (offerTapTimeSave + timeTapActive))
                {
                    if (numTap >= numTapActiveOffer)
                    {
                        showTapOffer = true;
                        OfferDialogParam param = new OfferDialogParam()
                        {
                            cfData = ConfigManager.Instance.BoostConfig.GetBoostInfoByID((int)GameDefine.BoostID.MEGA_TAP)
                        };
                        DialogManager.Instance.ShowDialog(DialogIndex.uiOffer, param);
                        offerTapTimeSave = seconds;

                        showedOffer = true;
                    }
                }
                else
                {
                    numTap = 0;
                    startTapCountDown = false;
                }
            }
            else
            {
                if (seconds >= (offerTapTimeSave + timeTapDelay))
                {
                    showTapOffer = false;
                    numTap = 0;
                    startTapCountDown = false;
                }
            }

        }
    }

    /// <summary>
    /// Show and Off ADS cho từng Button
    /// </summary>
    void CheckAdsForBoxBoost()
    {
        // Each entry alternates between ads off for timeOffAds seconds and ads on for timeShowAds
        // seconds. An entry created at 100 with timeOffAds 30 and timeShowAds 20 turns on at 130
        // and off at 150. The event carries only the new state, not the level.
        foreach (SaveAdsActionInfo info in listSaveAdsButton)
        {
            if (info.isAds)
            {
                if (seconds >= (info.timeOnAdsSave + timeShowAds))
                {
                    info.timeOffAdsSave = seconds;
                    info.isAds = false;
                    if (OnBtnBoostFreeHandle != null)
                    {
                        OnBtnBoostFreeHandle.Invoke(info.isAds);
                    }
                }
            }
            else
            {
                if (seconds >= (info.timeOffAdsSave + timeOffAds))
                {
                    info.timeOnAdsSave = seconds;
                    info.isAds = true;
                    if (OnBtnBoostFreeHandle != null)
                    {
                        OnBtnBoostFreeHandle.Invoke(info.isAds);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Khởi tạo từng Button khi dùng Boost 
    /// </summary>
    /// <param name="level"></param>
    /// <param name="callback"></param>
    public void CreatedButtonAds(int level, Action<bool> callback)
    {
        // Reports the level's current ads state through callback, creating an entry if needed. A
        // new entry starts in the off phase with timeOffAdsSave set to now, so its first ads phase
        // begins timeOffAds seconds later.
        GameObject go = null;
        SaveAdsActionInfo info = null;
        bool notInList = false;
        // notInList ends up true when no entry matches the level; an entry is then made for this
        // level.
        if (listSaveAdsButton.Count > 0)
        {
            // Stops at the first matching level, so a level added only through this method has a
            // single entry.
            foreach (SaveAdsActionInfo tempInfo in listSaveAdsButton)
            {
                if (level == tempInfo.level)
                {
                    info = tempInfo;
                    notInList = false;
                    break;
                }
                else
                {
                    notInList = true;
                }
            }

            if (notInList)
            {
                go = Instantiate(saveAdsInfo, transform);
                info = go.GetComponent<SaveAdsActionInfo>();
                listSaveAdsButton.Add(info);

                info.level = level;
                info.timeOnAdsSave = 0.0f;
                info.timeOffAdsSave = seconds;
                info.isAds = false;
                if (callback != null)
                {
                    callback(info.isAds);
                }
            }
            else
            {
                if (callback != null)
                {
                    callback(info.isAds);
                }
            }
        }
        else
        {
            // Empty list: the same setup as a new entry above.
            go = Instantiate(saveAdsInfo, transform);
            info = go.GetComponent<SaveAdsActionInfo>();
            listSaveAdsButton.Add(info);

            info.level = level;
            info.timeOnAdsSave = 0.0f;
            info.timeOffAdsSave = seconds;
            info.isAds = false;
            if (callback != null)
            {
                callback(info.isAds);
            }
        }
    }

    /// <summary>
    /// Khởi tạo lại thời gian xuất hiện cho ADS 
    /// </summary>
    /// <param name="level"></param>
    public void BuyBoxAdsAction(int level)
    {
        // Restarts the off phase for every entry of the level and raises the event with false; a
        // level with no entry changes nothing.
        foreach (SaveAdsActionInfo info in listSaveAdsButton)
        {
            if (level == info.level)
            {
                info.timeOffAdsSave = seconds;
                info.isAds = false;
                if (OnBtnBoostFreeHandle != null)
                {
                    OnBtnBoostFreeHandle.Invoke(info.isAds);
                }
            }
        }
    }

    /// <summary>
    /// Xóa SaveAdsInfo ra khỏi list
    /// </summary>
    /// <param name="level"></param>
    public void DeleteSaveAdsInfo(int level)
    {
        // Destroys and removes only the first entry that matches the level; the break also keeps
        // the loop index valid after RemoveAt.
        if (listSaveAdsButton != null)
        {
            for (int i = 0; i < listSaveAdsButton.Count; i++)
            {
                if (level == listSaveAdsButton[i].level)
                {
                    Destroy(listSaveAdsButton[i].gameObject);
                    ClearList(i);
                    break;
                }
            }
        }
    }
    
    /// <summary>
    /// Xóa info khi có ads đc sử dụng
    /// </summary>
    private void ClearList(int i)
    {
        listSaveAdsButton.RemoveAt(i);
    }
}
