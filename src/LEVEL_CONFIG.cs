using UnityEngine;

public class LEVEL_CONFIG : ScriptableObject
{
    public LEVEL_CONFIGData[] dataArray;

    public LEVEL_CONFIGData GetValueByLevel(int level)
    {
        return System.Array.Find(dataArray, d => d.Level == level);
    }
}

/// <summary>
/// Reward_list entries are "ITEM_ID:amount", given on reaching this level.
/// </summary>
[System.Serializable]
public class LEVEL_CONFIGData
{
    public int Level;
    public float Maxexp;
    public string[] Reward_list;
}
