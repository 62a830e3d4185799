using UnityEngine;

public class GameProperties : ScriptableObject
{
    public GamePropertiesData[] dataArray;

    public int GetValueOfProperties(GameDefine.GameProperty property)
    {
        for (int i = 0; i < dataArray.Length; i++)
        {
            if (dataArray[i].GAME_PROPERTY == property)
                return dataArray[i].Value;
        }
        return 0;
    }
}

/// <summary>
/// Frequencies are in seconds, LuckySpinWatchAdsTime is a count of spins a day, LuckySpinDiamond a
/// gem price, BANNER_ADS 0 or 1.
/// </summary>
[System.Serializable]
public class GamePropertiesData
{
    public GameDefine.GameProperty GAME_PROPERTY;
    public int Value;
}
