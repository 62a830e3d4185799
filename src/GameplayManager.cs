using System;
using System.Collections.Generic;
using Simple_Utility_Template;
using UnityEngine;

/// <summary>
/// The garden's state shared by the plants, views and dialogs: money, income, bonus, boost and the
/// sound switches. Its transform holds the plants and boxes.
/// </summary>
public class GameplayManager : Singleton_Template<GameplayManager>
{
    public event GetRewardBoostHandle onGetRewardBoostHandle;

    // Plant prefabs by grade: listTree[0] is grade 1.
    public List<GameObject> listTree = new List<GameObject>();
    public GameObject cutSceneBG;
    public ParticleSystem boostEffect;

    private string money = "0";
    private string income = "0";

    // Saved on each change, so any save, and the offline dialog of the next start, reads them.
    public string allMoney
    {
        get { return money; }
        set
        {
            money = value;
            DataAPIManager.instance.SaveMoney(value);
        }
    }

    public string moneyPerSec
    {
        get { return income; }
        set
        {
            income = value;
            DataAPIManager.instance.SaveSunPerSecond(value);
        }
    }
    // Income bonus in percent.
    public int bonus;
    // Doubles the leaves' income while on.
    public bool boost;
    public bool isSound;
    public bool isBGM;

    public bool plantIsDrag;
    // Grade of the plant being dragged, 0 when none.
    public int levelPlant;

    // Set once the saved garden is rebuilt; max money and the time are saved every frame from then on.
    private bool isInitGame;
    private bool isRandomBox;
    private float timeRandomBox;

    private void Awake()
    {
        BoxNormal.OnOpenBoxHandle += OnOpenBox;
        BoostItems.OnBoostActiveHandle += OnBoostActive;
        BoostItems.OnBoostUnactiveHandle += OnBoostUnactive;
    }

    private void Start()
    {
        BeeManager.Instance.OnEndPathHandle += BeginBee;
        BeginBee();
    }

    private void OnDestroy()
    {
        BoxNormal.OnOpenBoxHandle -= OnOpenBox;
        BoostItems.OnBoostActiveHandle -= OnBoostActive;
        BoostItems.OnBoostUnactiveHandle -= OnBoostUnactive;
    }

    private void Update()
    {
        if (!isInitGame)
            return;
        DataAPIManager.instance.SaveMaxMoney(GameplayView.instance.maxMoney);
        DataAPIManager.instance.SaveTimeOff((ulong)DateTime.Now.Ticks);
        DataAPIManager.instance.SaveDateOff(DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));

        if (isRandomBox)
        {
            timeRandomBox += Time.deltaTime;
            if (timeRandomBox >= ConfigManager.Instance.GameProperties.GetValueOfProperties(GameDefine.GameProperty.BoxDropFrequency))
            {
                timeRandomBox = 0;
                TreeLevelRandomData data = ConfigManager.Instance.TreeLevelRandomConfig.GetInfoByLevel(DataAPIManager.instance.GetMaxLevel());
                CreateBox(UnityEngine.Random.Range(data.Minlevel, data.Maxlevel + 1), true, false);
            }
        }
    }

    /// <summary>
    /// Runs each time the garden view is shown: takes the sound switches, the money as saved, the
    /// boost and the bonus. The first time it rebuilds the saved plants and boxes, which add their
    /// income again to an income set back to 0.
    /// </summary>
    public void InitGame()
    {
        isSound = DataAPIManager.instance.GetSound();
        isBGM = DataAPIManager.instance.GetBGM();
        GameplayView.instance.UpdateMoney(DataAPIManager.instance.GetMoney());
        if (!isInitGame)
        {
            GameplayView.instance.UpdateSunPerSecond("0");
            foreach (TreeData tree in DataAPIManager.instance.GetTreeData())
            {
                if (tree.level <= 0)
                    continue;
                Transform location = MapsManager.Instance.currentShelft.GetLocationWithId(tree.id);
                if (tree.isTree)
                    SpawnPlant(tree.level, location);
                else
                    SpawnBox(tree.level, false, false, location);
            }
            isInitGame = true;
            if (!TutorialManager.Instance.HasDoneTutorial())
                TutorialManager.Instance.StartTutorial();
        }
        boost = DataAPIManager.instance.GetBoostData((int)GameDefine.BoostID.SUPER_SPEED).bought;
        UpdateBonusValue();
        BeginRandomBox();
    }

    public void UpdateBonusValue()
    {
        bonus = DataAPIManager.instance.GetBonusProduct();
        // A VIP earns the VIP earning percent on top.
        if (LocalStatisticsTracker.Instance.Data.playerData.isVipUser)
        {
            foreach (VIP_CONFIGData data in ConfigManager.Instance.VipConfig.dataArray)
                if (data.ITEM_ID == GameDefine.ITEM_ID.EARNING_SPEED)
                    bonus += data.Total_amount;
        }
    }

    /// <summary>
    /// Leaf cycle time of the top grade, worked out as a plant works out its own.
    /// </summary>
    public float MaxTime()
    {
        return ConfigManager.Instance.TreeConfig.GetTreeInfoByID(1).Time * ConfigManager.Instance.CalculatorTreeConfig.GetValueByLevel(listTree.Count).Time;
    }

    /// <summary>
    /// Leaf cycle time of grade 1.
    /// </summary>
    public float MinTime()
    {
        return ConfigManager.Instance.TreeConfig.GetTreeInfoByID(1).Time * ConfigManager.Instance.CalculatorTreeConfig.GetValueByLevel(1).Time;
    }

    public void GetReward(GameDefine.ITEM_ID item, int amount)
    {
        switch (item)
        {
            case GameDefine.ITEM_ID.GEM:
                DataAPIManager.instance.SaveDiamon(DataAPIManager.instance.GetDiamon() + amount);
                TopBar.instance.UpdateDiamon();
                break;
            case GameDefine.ITEM_ID.SHOVEL:
                DataAPIManager.instance.SaveShovel(MathScript.instance.Sum(DataAPIManager.instance.GetShovel(), amount.ToString()));
                TopBar.instance.UpdateShovel();
                break;
            case GameDefine.ITEM_ID.SUN:
                GameplayView.instance.UpdateMoney(MathScript.instance.Sum(allMoney, amount.ToString()));
                break;
            case GameDefine.ITEM_ID.GOLDEN_BOX:
            case GameDefine.ITEM_ID.SUPER_SPEED:
            case GameDefine.ITEM_ID.ULTRA_MERGE:
            case GameDefine.ITEM_ID.MEGA_TAP:
                // These items follow BoostID's order from GOLDEN_BOX on.
                if (onGetRewardBoostHandle != null)
                    onGetRewardBoostHandle((int)item - (int)GameDefine.ITEM_ID.GOLDEN_BOX);
                break;
            case GameDefine.ITEM_ID.POT_SPACE:
                ShelftManager.instance.UnlockNewPlace(amount);
                break;
        }
        DataAPIManager.instance.ForceSave();
    }

    /// <summary>
    /// Pays gems when there are enough; otherwise asks to open the gem shop.
    /// </summary>
    public bool PayDiamon(long price)
    {
        long diamon = DataAPIManager.instance.GetDiamon();
        if (diamon >= price)
        {
            DataAPIManager.instance.SaveDiamon(diamon - price);
            TopBar.instance.UpdateDiamon();
            return true;
        }
        DialogManager.Instance.ShowDialog(DialogIndex.uiConfirm, new ConfirmPopupParam(
                "SHOPPING",
                "str_not_enough_diamond_ask_shop",
                true,
                () =>
                {
                    DialogManager.Instance.ShowDialog(DialogIndex.uiShop_Gem);
                }
        ));
        return false;
    }

    /// <summary>
    /// A VIP product was bought: the VIP flags and purchase time (UTC, as VipWatcherManager reads
    /// it), the VIP slots, the earning bonus, no banner, and the watcher with its daily reward.
    /// </summary>
    public void HandleBuyVip(GameDefine.VIP_TYPE type)
    {
        var data = LocalStatisticsTracker.Instance.Data;
        data.playerData.isVipUser = true;
        data.playerData.vipType = (int)type;
        data.playerData.bougthVipTime = System.DateTime.UtcNow;
        LocalStatisticsTracker.Instance.Save();
        MapsManager.Instance.currentShelft.CheckLockLocation();
        UpdateBonusValue();
        GameplayView.instance.SetUpBannerAds(false);
        VipWatcherManager.Instance.SetActive(true);
        VipWatcherManager.Instance.CheckVipReward();
        if (DialogManager.Instance.IsDialogVisible(DialogIndex.uiSpecials))
            ((SpecialDialog)DialogManager.Instance.GetVisibleDialogById(DialogIndex.uiSpecials)).UpdateVipButton();
    }

    /// <summary>
    /// A box drops on a free slot every BoxDropFrequency seconds, once the tutorial is done.
    /// </summary>
    public void BeginRandomBox()
    {
        if (TutorialManager.Instance.HasDoneTutorial())
            isRandomBox = true;
    }

    public void StopRandomBox()
    {
        isRandomBox = false;
    }

    /// <summary>
    /// Puts a box of the level on a random free slot and saves it there; nothing when no slot is free.
    /// </summary>
    public void CreateBox(int level, bool isDrop, bool isBoost)
    {
        Transform location = ShelftManager.instance.CheckShelftToAddPlant();
        if (location == null)
            return;
        DataAPIManager.instance.SaveTreeInfo(location.GetComponent<LocationItems>().id, level, "0", false);
        SpawnBox(level, isDrop, isBoost, location);
    }

    private void SpawnBox(int level, bool isDrop, bool isBoost, Transform location)
    {
        BoxControl box = PoolPlant.instance.SpawnObject().GetComponent<BoxControl>();
        box.transform.SetParent(transform);
        box.transform.position = new Vector3(location.position.x, location.position.y, 0);
        box.Setup(level, isDrop, isBoost);
        box.OnShow(location);
        MapsManager.Instance.CheckListPlant();
    }

    private PlantControl SpawnPlant(int level, Transform location)
    {
        PlantControl plant = Instantiate(listTree[level - 1], transform).GetComponent<PlantControl>();
        plant.transform.position = new Vector3(location.position.x, location.position.y, 0);
        plant.currentLocation = location;
        plant.locationID = location.GetComponent<LocationItems>().id;
        plant.gradePlant = level;
        plant.Setup();
        return plant;
    }

    /// <summary>
    /// An opened box becomes a plant of its level on its slot.
    /// </summary>
    private void OnOpenBox(int level, Transform location)
    {
        PlantControl plant = SpawnPlant(level, location);
        DataAPIManager.instance.SaveTreeInfo(plant.locationID, level, plant.money, true);
        AchievementActionManager.Instance.TriggerGetPotAction(level);
        DataAPIManager.instance.ForceSave();
        // Tutorial steps 2, 4 and 9 wait for a box to open; the merges of steps 5 and 10, resumed
        // after a restart with a box still closed, show their hand once its plant stands.
        if (!TutorialManager.Instance.HasDoneTutorial())
        {
            int step = TutorialManager.Instance.GetCurrentStep();
            if (step == 2 || step == 4 || step == 9)
                TutorialManager.Instance.DoNextStep();
            else if (step == 5 || step == 10)
                DoGuideMerge();
        }
    }

    /// <summary>
    /// The golden box boost: numBox boxes of the dropped boxes' level range, while slots are free.
    /// </summary>
    public void CreateBoostBox(int numBox)
    {
        TreeLevelRandomData data = ConfigManager.Instance.TreeLevelRandomConfig.GetInfoByLevel(DataAPIManager.instance.GetMaxLevel());
        for (int i = 0; i < numBox; i++)
            CreateBox(UnityEngine.Random.Range(data.Minlevel, data.Maxlevel + 1), false, true);
    }

    private void OnBoostActive(GameDefine.BoostID id)
    {
        if (id == GameDefine.BoostID.SUPER_SPEED)
            boost = true;
    }

    private void OnBoostUnactive(GameDefine.BoostID id)
    {
        if (id == GameDefine.BoostID.SUPER_SPEED)
            boost = false;
    }

    public void ShowBoostCutScene(GameDefine.BoostID id)
    {
        BoostCutSceneManager.Instance.ShowCutScene(SimpleResourcesManager.Instance.GetSprite("effect_" + (int)id));
    }

    public void SetLockDragAllPlant(bool isLock)
    {
        foreach (PlantControl plant in GetComponentsInChildren<PlantControl>())
            plant.LockDrag = isLock;
    }

    /// <summary>
    /// The hand on the box waiting on the shelf; its opening advances the tutorial (OnOpenBox).
    /// </summary>
    public void DoGuideOpenBox()
    {
        BoxControl box = GetComponentInChildren<BoxControl>();
        if (box != null)
            TutorialManager.Instance.ShowHandTouch(box.transform.position);
    }

    /// <summary>
    /// The hand drags from one plant to another of its grade; the merge advances the tutorial.
    /// </summary>
    public void DoGuideMerge()
    {
        PlantControl[] plants = GetComponentsInChildren<PlantControl>();
        for (int i = 0; i < plants.Length; i++)
            for (int j = i + 1; j < plants.Length; j++)
                if (plants[i].gradePlant == plants[j].gradePlant)
                {
                    TutorialManager.Instance.ShowHandDrag(plants[i].transform.position, plants[j].transform.position);
                    return;
                }
    }

    /// <summary>
    /// The hand on the plant of listTree[index]; its tap advances the tutorial (PlantNormal.Click).
    /// </summary>
    public void DoGuideTouch(int index)
    {
        foreach (PlantControl plant in GetComponentsInChildren<PlantControl>())
            if (plant.gradePlant == index + 1)
            {
                TutorialManager.Instance.ShowHandTouch(plant.transform.position);
                return;
            }
    }

    /// <summary>
    /// A gift box of the highest level reached.
    /// </summary>
    public void SendGiftBox()
    {
        CreateBox(DataAPIManager.instance.GetMaxLevel(), true, false);
        if (!TutorialManager.Instance.HasDoneTutorial())
            TutorialManager.Instance.DoNextStep();
    }

    /// <summary>
    /// The last step: the tutorial is saved as done, the money view unlocked and the random boxes start.
    /// </summary>
    public void DoDoneTutorial()
    {
        TutorialManager.Instance.SetComplete();
        GameplayView.instance.DoGuideFocusButtonPot();
        BeginRandomBox();
    }

    // A bee comes BeeAppearFrequency seconds after the last one left, once the random boost is unlocked.
    private void BeginBee()
    {
        Invoke(nameof(ShowBee), ConfigManager.Instance.GameProperties.GetValueOfProperties(GameDefine.GameProperty.BeeAppearFrequency));
    }

    private void ShowBee()
    {
        if (FeatureUnlockManager.Instance.IsFeatureAvailable(GameDefine.FEATURE_ID.RANDOM_BOOST) && !BeeManager.Instance.haveBee)
            BeeManager.Instance.SetPath(UnityEngine.Random.Range(0, BeeManager.Instance.beePath.lsPath.Count));
        else
            BeginBee();
    }
}
