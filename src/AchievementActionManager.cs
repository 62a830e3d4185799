/*
 * Tracks per-action achievement progress: counts live in LocalStatisticsTracker's achievement
 * data, and each target and reward comes from a config formula. Before evaluating a formula, the
 * shared calculator's LVL variable is set to that action's stored level. TriggerAction adds to a
 * count and shows a completion popup. The list and completion queries only read counts and compare
 * them with the evaluated targets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalcEngine;
using Simple_Utility_Template;
using UnityEngine;

public class AchievementActionManager : Singleton_Template<AchievementActionManager>
{
    /// <summary>
    /// Shared formula evaluator. Every use sets Variables["LVL"] right before Evaluate, so the
    /// level left over from the previous achievement never feeds the next formula.
    /// </summary>
    private CalcEngine.CalcEngine calculator = new CalcEngine.CalcEngine();
    /// <summary>
    /// Last action whose completion popup was shown. It starts as COUNT, so the first completed
    /// action gets a popup. Later triggers of that same action only re-enable the badge.
    /// </summary>
    private GameDefine.Achievement_Action prevNotifyAction = GameDefine.Achievement_Action.COUNT;

    public void GetAchievementListByLevel(int userLevel, out ACHIEVEMENT_CONFIGData[] data, bool sortByCompletionProgress = false)
    {
        var achievements = ConfigManager.Instance.AchievementConfig.GetAchievementByLevel(userLevel);

        if (sortByCompletionProgress)
        {
            Dictionary<int, int> achieveDict = new Dictionary<int, int>();
            
            var count = achievements.Length;
            for (int i = 0; i < count; i++)
            {
                var achivementData = LocalStatisticsTracker.Instance.Data.achievementData.GetAchievementData(achievements[i].ACHIEVEMENT_ACTION);
                calculator.Variables["LVL"] = achivementData.level;
                // The target formula must evaluate to a whole number, because its text goes
                // through int.Parse. Remaining work is target minus done, so a target of 10 with 8
                // done gives 2.
                var target = int.Parse(calculator.Evaluate(achievements[i].Target).ToString());
                var completeAmount = GetAchivementActionCount(achievements[i].ACHIEVEMENT_ACTION);
                achieveDict[i] = target - completeAmount;
            }
            // Sorts ascending by remaining count, so nearly finished and already passed (negative)
            // achievements come first. OrderBy is stable, so ties keep config order.
            var orderedAchievement = achieveDict.OrderBy(x => x.Value);
            
            data = new ACHIEVEMENT_CONFIGData[count];
            int j = 0;
            foreach (var key in orderedAchievement)
            {
                data[j] = achievements[key.Key];
                j++;
            }
        }
        else
        {
            data = achievements;
        }
    }

    public int GetAchivementLevel(GameDefine.Achievement_Action action)
    {
        return LocalStatisticsTracker.Instance.Data.achievementData.GetAchivementLevel(action);
    }

    public int GetAchivementActionCount(GameDefine.Achievement_Action action)
    {
        return LocalStatisticsTracker.Instance.Data.achievementData.GetAchivementActionCount(action);
    }

    public void SetLevelUpAchievement(GameDefine.Achievement_Action action)
    {
        LocalStatisticsTracker.Instance.Data.achievementData.SetLevelUpAchievement(action);
    }

    public void TriggerAction(GameDefine.Achievement_Action action)
    {
        if (FeatureUnlockManager.Instance.IsFeatureAvailable(GameDefine.FEATURE_ID.QUEST_ACHIEVEMENT) == false)
        {
            return;
        }
        
        // The count goes up before the target check, so the call that reaches the target is the
        // one that shows the popup.
        LocalStatisticsTracker.Instance.Data.achievementData.UpdateAchivementActionCount(action, 1);

        var data = LocalStatisticsTracker.Instance.Data.achievementData.GetAchievementData(action);

        var configData = ConfigManager.Instance.AchievementConfig.GetAchievementByAction(action);

        calculator.Variables["LVL"] = data.level;
        int target = int.Parse(calculator.Evaluate(configData.Target).ToString());
        int rewardAmount = int.Parse(calculator.Evaluate(configData.Reward_amout).ToString());
        
        //show noti when complete achievement
        if (data.actionCount >= target)
        {
            GameplayView.instance.SetNotifyEnable(true);
            if (action != prevNotifyAction)
            {
                prevNotifyAction = action;
                UINotify.Instance.Show(
                    null,
                    "Achievement Unlocked: \n" + string.Format(configData.Description, target),
                    GameDefine.GetIconSpriteByItemId(configData.ITEM_ID),
                    rewardAmount);
            }
        }
    }

    public void TriggerGetPotAction(int plantLevel)
    {
        string actionId = $"GET_POT_LV{plantLevel}";
        // Looks up the enum name without regard to case, so plantLevel 3 gives GET_POT_LV3. A
        // level with no matching member makes Enum.Parse throw ArgumentException.
        GameDefine.Achievement_Action actionEnum = (GameDefine.Achievement_Action)Enum.Parse(typeof(GameDefine.Achievement_Action), actionId, true);
        TriggerAction(actionEnum);
    }

    public bool HasCompleteAchivement()
    {
        bool isCompleted = false;
        
        var level = DataAPIManager.instance.GetLevel();
        var achievements = ConfigManager.Instance.AchievementConfig.GetAchievementByLevel(level);
        
        var count = achievements.Length;
        for (int i = 0; i < count; i++)
        {
            var registeredAchivement = LocalStatisticsTracker.Instance.Data.achievementData.GetAchievementData(achievements[i].ACHIEVEMENT_ACTION);
            calculator.Variables["LVL"] = registeredAchivement.level;
            var target = int.Parse(calculator.Evaluate(achievements[i].Target).ToString());
            var completeAmount = registeredAchivement.actionCount;
            // The loop does not stop at the first match. The result is true when any achievement
            // listed for the current level has reached its target.
            if (completeAmount >= target)
            {
                isCompleted = true;
            }
        }
        
        return isCompleted;
    }
}
