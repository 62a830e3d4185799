/*
 * Daily quest config with one row per quest action, giving its target, reward item and amount.
 * GetQuestData returns the first row for an action, or null when none matches.
 */
using UnityEngine;

public class DAILY_QUEST_CONFIG : ScriptableObject
{
    public DAILY_QUEST_CONFIGData[] dataArray;

    public DAILY_QUEST_CONFIGData GetQuestData(GameDefine.Quest_Action action)
    {
        return System.Array.Find(dataArray, d => d.QUEST_ACTION == action);
    }
}

/// <summary>
/// Description holds {0} for Target.
/// </summary>
[System.Serializable]
public class DAILY_QUEST_CONFIGData
{
    public GameDefine.Quest_Action QUEST_ACTION;
    public int Target;
    public GameDefine.ITEM_ID ITEM_ID;
    public int Reward_amout;
    public string Description;
}
