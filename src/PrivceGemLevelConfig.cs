using UnityEngine;

public class PrivceGemLevelConfig : ScriptableObject
{
    public PrivceGemLevelConfigData[] dataArray;

    public long GetPriceByLevel(int level)
    {
        for (int i = 0; i < dataArray.Length; i++)
        {
            if (dataArray[i].Level == level)
                return dataArray[i].Price;
        }
        return 0;
    }
}

/// <summary>
/// Gem price of a pot of this level.
/// </summary>
[System.Serializable]
public class PrivceGemLevelConfigData
{
    public int Level;
    public int Price;
}
