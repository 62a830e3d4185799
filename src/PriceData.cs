/// <summary>
/// Money price of the pot of level id. A price of "0" means not set yet.
/// </summary>
[System.Serializable]
public class PriceData
{
    public int id;
    public string basePrice = "0";
    public string price = "0";
    public bool isHighlight;
}
