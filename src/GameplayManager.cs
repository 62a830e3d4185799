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

    public string allMoney = "0";
    public string moneyPerSec = "0";
    // Income bonus in percent.
    public int bonus;
    // Doubles the leaves' income while on.
    public bool boost;
    public bool isSound;
    public bool isBGM;

    public bool plantIsDrag;
    // Grade of the plant being dragged, 0 when none.
    public int levelPlant;

    /// <summary>
    /// Runs each time the garden view is shown: takes the sound switches, the money and the income
    /// as saved, and the bonus.
    /// </summary>
    public void InitGame()
    {
        isSound = DataAPIManager.instance.GetSound();
        isBGM = DataAPIManager.instance.GetBGM();
        GameplayView.instance.UpdateMoney(DataAPIManager.instance.GetMoney());
        GameplayView.instance.UpdateSunPerSecond(DataAPIManager.instance.GetSunPerSecond());
        UpdateBonusValue();
    }

    public void UpdateBonusValue()
    {
        bonus = DataAPIManager.instance.GetBonusProduct();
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
    }

    public void HandleBuyVip(GameDefine.VIP_TYPE type)
    {
    }

    public void BeginRandomBox()
    {
    }

    public void StopRandomBox()
    {
    }

    public void CreateBoostBox(int numBox)
    {
    }

    public void ShowBoostCutScenen(GameDefine.BoostID id)
    {
    }

    public void SetLockDragAllPlant(bool isLock)
    {
    }

    public void DoGuideOpenBox()
    {
    }

    public void DoGuideMerge()
    {
    }

    public void DoGuideTouch(int index)
    {
    }

    public void SendGiftBox()
    {
    }

    public void DoDoneTutorial()
    {
    }

    private void Start()
    {
        BeeManager.Instance.OnEndPathHandle += BeginBee;
        BeginBee();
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
