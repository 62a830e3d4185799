/*
 * Looks up, by scanning dataArray in order, which level unlocks a feature and which features one
 * level unlocks.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnlockFeatureConfig : ScriptableObject
{
    public UnlockFeatureConfigData[] dataArray;

    /// <summary>
    /// A feature with no row is never unlocked.
    /// </summary>
    public int GetLevelUnlockFeature(GameDefine.FEATURE_ID id)
    {
        // The first matching row wins, so a duplicate row after it is ignored.
        for (int i = 0; i < dataArray.Length; i++)
        {
            if (dataArray[i].FEATURE_ID == id)
                return dataArray[i].LEVEL_UNLOCK;
        }
        return int.MaxValue;
    }

    public UnlockFeatureConfigData[] GetFeaturesUnlockByLevel(int level)
    {
        List<UnlockFeatureConfigData> result = new List<UnlockFeatureConfigData>();
        // Keeps every row of exactly that level, in array order; a level with no rows gives an
        // empty array, not null.
        for (int i = 0; i < dataArray.Length; i++)
        {
            if (dataArray[i].LEVEL_UNLOCK == level)
                result.Add(dataArray[i]);
        }
        return result.ToArray();
    }
}

[System.Serializable]
public class UnlockFeatureConfigData
{
    public GameDefine.FEATURE_ID FEATURE_ID;
    public int LEVEL_UNLOCK;
}
