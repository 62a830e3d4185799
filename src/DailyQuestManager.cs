/*
 * Chooses a set of distinct quest actions once per UTC day and stores them in
 * LocalStatisticsTracker's saved quest data, resetting the daily free and spin counts at the same
 * time. Gameplay reports actions through TriggerAction, which counts an action only if it is among
 * today's quests and the quest feature is unlocked. When the count reaches the configured target,
 * it shows a completion notice. SetUpDailyQuest must run after LocalStatisticsTracker has loaded
 * its data.
 */
using Simple_Utility_Template;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyQuestManager : Singleton_Template< DailyQuestManager>
{
    /// <summary>
    /// COUNT is the exclusive upper bound of the random draw below, so it never equals a drawn
    /// quest and the first completion always notifies. Only the most recently notified action is
    /// kept.
    /// </summary>
    GameDefine.Quest_Action prevNotifyAction = GameDefine.Quest_Action.COUNT;
    public void SetUpDailyQuest()
    {
        // The year and the day of year, as GetSaveDateOfQuest gives them.
        int today = System.DateTime.UtcNow.Year * 1000 + System.DateTime.UtcNow.DayOfYear;
        int saveDt = Singleton_Template<LocalStatisticsTracker>.Instance.Data.dailyQuestData.GetSaveDateOfQuest();
        GameDefine.Quest_Action action;
        // Any saved date other than today's value, including one from an earlier year, starts a
        // new set of quests.
        if (saveDt != today)
        {
            int questCount = 2;
            List<int> list = new List<int> { };
            for (int i = 0; i < questCount; i++)
            {
                // Retries until it draws an action not yet chosen, so the day's quests are always
                // distinct. Range(0, COUNT) gives 0 to 7. questCount must stay at 8 or below, or the
                // loop never ends.
                do
                {
                    action = ((GameDefine.Quest_Action)UnityEngine.Random.Range(0, (int)GameDefine.Quest_Action.COUNT));
                }
                while (list.Contains((int)action));
                list.Add((int)action);
            }
            Singleton_Template<LocalStatisticsTracker>.Instance.Data.dailyQuestData.InitNewDailyQuest(list.ToArray());
            // The daily free count and spin count reset only on the day the quests are
            // regenerated.
            Singleton_Template<LocalStatisticsTracker>.Instance.Data.playerData.dialyFreeCount = 1;
            Singleton_Template<LocalStatisticsTracker>.Instance.Data.playerData.dialySpinCount = Singleton_Template<ConfigManager>.Instance.GameProperties.GetValueOfProperties(GameDefine.GameProperty.LuckySpinWatchAdsTime);
        }
    }

    public void GetDailyQuests(out int[] questList)
    {
        questList = (Singleton_Template<LocalStatisticsTracker>.Instance.Data.dailyQuestData.GetDailyQuestList());
    }
    public bool IsQuestHasClaimed(GameDefine.Quest_Action action)
    {
      return  Singleton_Template<LocalStatisticsTracker>.Instance.Data.dailyQuestData.IsQuestHasClaimed(action);
    }
    public void SetLevelUpQuest(GameDefine.Quest_Action action)
    {
        Singleton_Template<LocalStatisticsTracker>.Instance.Data.dailyQuestData.SetLevelUpQuest(action);
    }
    public void TriggerAction(GameDefine.Quest_Action action)
    {
        int[] list = Singleton_Template<LocalStatisticsTracker>.Instance.Data.dailyQuestData.GetDailyQuestList();
        int idx = Array.FindIndex(list, (quest)=> {
            return quest == (int)action;
        });
        // Actions that are not among today's quests, or that are triggered while the feature is
        // locked, change no counts.
        if (idx < 0 || !FeatureUnlockManager.Instance.IsFeatureAvailable(GameDefine.FEATURE_ID.QUEST_ACHIEVEMENT))
            return;
        Singleton_Template<LocalStatisticsTracker>.Instance.Data.dailyQuestData.UpdateQuestActionCount(action, 1);
        int currentCount = Singleton_Template<LocalStatisticsTracker>.Instance.Data.dailyQuestData.GetQuestActionCount(action);
        DAILY_QUEST_CONFIGData questData = Singleton_Template<ConfigManager>.Instance.DailyQuestConfig.GetQuestData(action);
        // Uses >= so every trigger past the target keeps setting the notify flag, while the popup
        // below shows only once for repeated triggers of the same action.
        if (currentCount >= questData.Target)
        {
            GameplayView.instance.SetNotifyEnable(true);
            if (action != prevNotifyAction)
            {
                // The description is a format string, and Target fills its {0}.
                UINotify.Instance.Show(null, "Complete quest: \n" + string.Format(questData.Description, questData.Target), GameDefine.GetIconSpriteByItemId(questData.ITEM_ID),
                    questData.Reward_amout);
                prevNotifyAction = action;
            }
        }

    }
    /// <summary>
    /// Returns true if any of today's quests has reached its target and is not yet claimed. An
    /// empty list gives false.
    /// </summary>
    public bool HasCompleteQuests()
    {
        int[] list = Singleton_Template<LocalStatisticsTracker>.Instance.Data.dailyQuestData.GetDailyQuestList();
        int count = list.Length;
        bool has = false;
        for (int i = 0; i < count; i++)
        {
            GameDefine.Quest_Action action = (GameDefine.Quest_Action)list[i];
            DAILY_QUEST_CONFIGData questData = Singleton_Template<ConfigManager>.Instance.DailyQuestConfig.GetQuestData(action);
            int currentCount = Singleton_Template<LocalStatisticsTracker>.Instance.Data.dailyQuestData.GetQuestActionCount(action);
            int targetCount = questData.Target;
            if (currentCount >= targetCount && !Singleton_Template<LocalStatisticsTracker>.Instance.Data.dailyQuestData.IsQuestHasClaimed(action))
            {
                has = true;
            }
        }
        return has;
    }
}
