/*
 * Shows the rewards for a newly reached level and hands them out on claim. Setup pauses random
 * boxes, fires the static open event, and fills the reward scroll view from entries written as
 * name:amount, reusing item views already under the content and adding or hiding views to match
 * the count. Claiming collects features whose unlock level equals this level and either starts the
 * unlock animation for them or fires the level event. After the dialog hides, it grants each
 * reward, fires the close event, restarts random boxes and shows either the rating dialog or an
 * interstitial.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins.Options;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Simple_Utility_Template;


public class LevelUpDialog : BaseDialog
{
    private TextMeshProUGUI lblLevel;
    private Transform scvRewardContent;
    private LevelUpDialogParam data;
    private Button btnClaim;

    private RewardItems rewardItem;

    private List<GameDefine.FEATURE_ID> listFeatureID;

    /// <summary>
    /// Static events shared by every instance: open at setup, close after rewards are granted, and
    /// the reached level when no feature unlocks.
    /// </summary>
    public static OpenLevelUpHandle OnOpenLevelUpHandle;
    public static CloseLevelUpHandle OnCloseLevelUpHandle;
    public static LevelHandle OnLevelHandle;

    void Awake()
    {
        var rewardsTransform = transform.Find("reward");
        lblLevel = rewardsTransform.Find("icon").Find("lblLevel").GetComponent<TextMeshProUGUI>();
        // Reward views live two levels under the scroll view, following the first child each time.
        scvRewardContent = rewardsTransform.Find("unlock").Find("scvLevelUpReward").GetChild(0).GetChild(0);
        btnClaim = transform.Find("btn_claim").GetComponent<Button>();

        btnClaim.onClick.AddListener(OnClaim);

        // The back button does not hide this dialog.
        CanHideOnBackButton = false;
    }

    void Start()
    {
    }

    public override void OnSetup(DialogParam param = null)
    {
        base.OnSetup();
        OnOpenLevelUpHandle?.Invoke();
        // Random boxes stay stopped until the claim callback restarts them.
        GameplayManager.Instance.StopRandomBox();
        listFeatureID = new List<GameDefine.FEATURE_ID>();
        data = (LevelUpDialogParam)param;
        // Template view that new reward items are instantiated from.
        rewardItem = SimpleResourcesManager.Instance.GetPrefab("lvlUpRewardItem").GetComponent<RewardItems>();

        lblLevel.text = data.Data.Level.ToString();

        //CHAP DAU TIEN 
        int currentItemCount = scvRewardContent.childCount;
        int rewardItemCount = data.Data.Reward_list.Length;
        if (currentItemCount == 0)
        {
            foreach (var reward in data.Data.Reward_list)
            {
                // The part before ':' must name an ITEM_ID member or Enum.Parse throws; the part
                // after must be an integer, e.g. "500" gives itemValue 500; an entry without ':'
                // makes component[1] throw.
                string[] component = reward.Split(':');
                var itemName = (GameDefine.ITEM_ID)System.Enum.Parse(typeof(GameDefine.ITEM_ID), component[0]);
                int itemValue = int.Parse(component[1]);

                var tempItemReward = Instantiate(rewardItem);
                // Passing false keeps the prefab's local layout instead of its world position.
                tempItemReward.transform.SetParent(scvRewardContent, false);
                tempItemReward.SetUp(itemName, itemValue);
            }
        } 
        else if (currentItemCount <= rewardItemCount)
        {
            for (int i = 0; i < currentItemCount; i++)
            {
                string[] component = data.Data.Reward_list[i].Split(':');
                var itemName = (GameDefine.ITEM_ID)System.Enum.Parse(typeof(GameDefine.ITEM_ID), component[0]);
                int itemValue = int.Parse(component[1]);

                var tempItemReward = scvRewardContent.GetChild(i).GetComponent<RewardItems>();
                tempItemReward.SetUp(itemName, itemValue);
            }

            //CHAP THU 2 - TANG SO LUONG ITEM, 
            for (int i = currentItemCount; i < rewardItemCount; i++)
            {
                string[] component = data.Data.Reward_list[i].Split(':');
                var itemName = (GameDefine.ITEM_ID)System.Enum.Parse(typeof(GameDefine.ITEM_ID), component[0]);
                int itemValue = int.Parse(component[1]);

                var tempItemReward = Instantiate(rewardItem);
                tempItemReward.transform.SetParent(scvRewardContent, false);
                tempItemReward.SetUp(itemName, itemValue);
            }
        }
        else if (currentItemCount > rewardItemCount)
        {
            //CHAP THU 3 - GIAM SO LUONG ITEM 
            for (int i = 0; i < rewardItemCount; i++)
            {
                string[] component = data.Data.Reward_list[i].Split(':');
                var itemName = (GameDefine.ITEM_ID)System.Enum.Parse(typeof(GameDefine.ITEM_ID), component[0]);
                int itemValue = int.Parse(component[1]);

                var tempItemReward = scvRewardContent.GetChild(i).GetComponent<RewardItems>();
                tempItemReward.SetUp(itemName, itemValue);
            }

            //active false
            for (int i = rewardItemCount; i < currentItemCount; i++)
            {
                // Extra views are only deactivated, not destroyed, so a later level with more
                // rewards finds them as existing children.
                scvRewardContent.GetChild(i).gameObject.SetActive(false);
            }
        }


    }

    public void OnClaim()
    {
        // The unlock list is rebuilt at claim time from config.
        listFeatureID = CheckNewUnlock();

        if (listFeatureID.Count > 0)
        {
            // When a feature unlocks, the unlock animation is set up and OnLevelHandle is not
            // fired.
            UnlockAnimManager.Instance.SetUp(listFeatureID);
        }
        else OnLevelHandle?.Invoke(data.Data.Level);


        //click claim
        DialogManager.Instance.HideDialog(this, false,()=> {
            
            // Rewards are granted only in the hide callback, parsing each entry again the same way
            // as setup did.
            for (int i = 0, length = data.Data.Reward_list.Length; i < length; i++)
            {
                string[] component = data.Data.Reward_list[i].Split(':');
                var itemName = (GameDefine.ITEM_ID)System.Enum.Parse(typeof(GameDefine.ITEM_ID), component[0]);
                int itemValue = int.Parse(component[1]);

                GameplayManager.Instance.GetReward(itemName, itemValue);
            }
            OnCloseLevelUpHandle?.Invoke();
            GameplayManager.Instance.BeginRandomBox();
            // Level 8, the first past the feature unlocks, is claimed once per save: the rating asks
            // then; other levels ask for an interstitial, which the ads gate may refuse.
            if (data.Data.Level == 8)
                DialogManager.Instance.ShowDialog(DialogIndex.uiRating);
            else
                AdsManager.Instance.ShowInterstitialWithPopup(null);
        });
    }

    /// <summary>
    /// Scans every config row; with no match the list is empty, and several rows at the same level
    /// are all added in config order.
    /// </summary>
    private List<GameDefine.FEATURE_ID> CheckNewUnlock()
    {
        List<GameDefine.FEATURE_ID> result = new List<GameDefine.FEATURE_ID>();
        for (int i = 0; i < ConfigManager.Instance.UnlockFeatureConfig.dataArray.Length; i++)
        {
            if (ConfigManager.Instance.UnlockFeatureConfig.dataArray[i].LEVEL_UNLOCK == data.Data.Level)
                result.Add(ConfigManager.Instance.UnlockFeatureConfig.dataArray[i].FEATURE_ID);
        }    
        return result;
    }
}
