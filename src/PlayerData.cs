using System.Collections.Generic;

/// <summary>
/// The whole save: player info plus the tree slots, pot prices, upgrades and boosts.
/// </summary>
[System.Serializable]
public class PlayerData
{
    public PlayerInfo playerInfo = new PlayerInfo();
    public List<TreeData> trees = new List<TreeData>();
    public List<PriceData> prices = new List<PriceData>();
    public List<BonusData> bonus = new List<BonusData>();
    public List<BoostData> boost = new List<BoostData>();
}
