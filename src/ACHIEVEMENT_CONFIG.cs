using System.Collections.Generic;
using UnityEngine;

public class ACHIEVEMENT_CONFIG : ScriptableObject
{
    public ACHIEVEMENT_CONFIGData[] dataArray;

    /// <summary>
    /// The achievements listed for a player of this level.
    /// </summary>
    public ACHIEVEMENT_CONFIGData[] GetAchievementByLevel(int userLevel)
    {
        List<ACHIEVEMENT_CONFIGData> result = new List<ACHIEVEMENT_CONFIGData>();
        for (int i = 0; i < dataArray.Length; i++)
        {
            if (dataArray[i].LEVEL_UNLOCK <= userLevel)
                result.Add(dataArray[i]);
        }
        return result.ToArray();
    }

    public ACHIEVEMENT_CONFIGData GetAchievementByAction(GameDefine.Achievement_Action action)
    {
        for (int i = 0; i < dataArray.Length; i++)
        {
            if (dataArray[i].ACHIEVEMENT_ACTION == action)
                return dataArray[i];
        }
        return null;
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
