using UnityEngine;

public class PriceTyceConfig : ScriptableObject
{
    public PriceTyceConfigData[] dataArray;

    public PriceTyceConfigData GetInfoByLevel(int level)
    {
        return System.Array.Find(dataArray, d => d.Level == level);
    }
}

/// <summary>
/// How a pot of this level is bought, by the player's highest plant level: with money from
/// Moneyfrommaxlevel on, else through the ad rotation from Adsfrommaxlevel on, else with gems
/// (PrivceGemLevelConfig).
/// </summary>
[System.Serializable]
public class PriceTyceConfigData
{
    public int Level;
    public int Moneyfrommaxlevel;
    public int Adsfrommaxlevel;
}
