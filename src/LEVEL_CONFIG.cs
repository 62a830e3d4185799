using UnityEngine;

public class LEVEL_CONFIG : ScriptableObject
{
    public LEVEL_CONFIGData[] dataArray;

    public LEVEL_CONFIGData GetValueByLevel(int level)
    {
        for (int i = 0; i < dataArray.Length; i++)
        {
            if (dataArray[i].Level == level)
                return dataArray[i];
        }
        return null;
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
