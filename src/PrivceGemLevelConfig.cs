using UnityEngine;

public class PrivceGemLevelConfig : ScriptableObject
{
    public PrivceGemLevelConfigData[] dataArray;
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
