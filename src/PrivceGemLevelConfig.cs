using UnityEngine;

public class PrivceGemLevelConfig : ScriptableObject
{
    public PrivceGemLevelConfigData[] dataArray;

    public long GetPriceByLevel(int level)
    {
        return System.Array.Find(dataArray, d => d.Level == level).Price;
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
