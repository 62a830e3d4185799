using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Quest tab of the specials dialog: the lock view until quests unlock, else the daily quests and
/// the achievements.
/// </summary>
public class PanelQuestController : MonoBehaviour
{
    public GameObject lockPanel;
    public GameObject unlockPanel;

    [SerializeField]
    private GameObject questItemPrefab;
    [SerializeField]
    private GameObject achievementItemPrefab;
    [SerializeField]
    private Transform questContent;
    [SerializeField]
    private Transform achievementContent;

    private List<DailyQuestItemUIController> questItems = new List<DailyQuestItemUIController>();
    private List<AchievementItemUIController> achievementItems = new List<AchievementItemUIController>();

    /// <summary>
    /// Rows for today's quests, then for the achievements of the player's level, those nearest to
    /// done first; rows are made once and reused.
    /// </summary>
    public void InitUI()
    {
        int[] quests;
        DailyQuestManager.Instance.GetDailyQuests(out quests);
        for (int i = 0; i < quests.Length; i++)
            GetRow(questItems, i, questItemPrefab, questContent).InitUI(ConfigManager.Instance.DailyQuestConfig.GetQuestData((GameDefine.Quest_Action)quests[i]));

        ACHIEVEMENT_CONFIGData[] achievements;
        AchievementActionManager.Instance.GetAchievementListByLevel(DataAPIManager.instance.GetLevel(), out achievements, true);
        for (int i = 0; i < achievements.Length; i++)
            GetRow(achievementItems, i, achievementItemPrefab, achievementContent).InitUI(achievements[i]);
    }

    private T GetRow<T>(List<T> rows, int index, GameObject prefab, Transform content) where T : Component
    {
        if (index == rows.Count)
            rows.Add(Instantiate(prefab, content, false).GetComponent<T>());
        return rows[index];
    }
}
