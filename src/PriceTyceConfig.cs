using UnityEngine;

public class PriceTyceConfig : ScriptableObject
{
    public PriceTyceConfigData[] dataArray;

    public PriceTyceConfigData GetInfoByLevel(int level)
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
