/// <summary>
/// One level of an upgrade (id 0 product, id 1 discount). A price of "0" means not set yet.
/// </summary>
[System.Serializable]
public class BonusData
{
    public int id;
    public int level;
    public string price = "0";
    public int bonus;
    public bool isBought;
}
