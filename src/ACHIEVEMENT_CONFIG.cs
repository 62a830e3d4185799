using UnityEngine;

public class ACHIEVEMENT_CONFIG : ScriptableObject
{
    public ACHIEVEMENT_CONFIGData[] dataArray;

    /// <summary>
    /// The achievements listed for a player of this level.
    /// </summary>
    public ACHIEVEMENT_CONFIGData[] GetAchievementByLevel(int userLevel)
    {
        return System.Array.FindAll(dataArray, d => d.LEVEL_UNLOCK <= userLevel);
    }

    public ACHIEVEMENT_CONFIGData GetAchievementByAction(GameDefine.Achievement_Action action)
    {
        return System.Array.Find(dataArray, d => d.ACHIEVEMENT_ACTION == action);
    }
}

/// <summary>
/// Target and Reward_amout are formulas of LVL, the achievement's current tier (from 1); they must
/// give whole numbers. Description holds {0} for the target.
/// </summary>
[System.Serializable]
public class ACHIEVEMENT_CONFIGData
{
    public GameDefine.Achievement_Action ACHIEVEMENT_ACTION;
    public int LEVEL_UNLOCK;
    public string Target;
    public GameDefine.ITEM_ID ITEM_ID;
    public string Reward_amout;
    public string Description;
}
