using UnityEngine;

/// <summary>
/// Shop button for a pot of one level, bought with money, a watched ad or gems depending on the
/// player's highest plant level.
/// </summary>
public class ButtonBuyItems : MonoBehaviour
{
    public int level;
    public string price;
    public long diamonPrice;
    public bool isMoney;
    public bool isAdsBuy;

    private PriceTyceConfigData priceType;

    public void InitView()
    {
    }

    public void Setup(int level, string price, long diamonPrice, PriceTyceConfigData priceType)
    {
        this.level = level;
        this.price = price;
        this.diamonPrice = diamonPrice;
        this.priceType = priceType;
    }

    /// <summary>
    /// Money from the config's Moneyfrommaxlevel on, else an ad from its Adsfrommaxlevel on, else
    /// gems.
    /// </summary>
    public void CheckWayToBuy()
    {
        int maxLevel = DataAPIManager.instance.GetMaxLevel();
        isMoney = maxLevel >= priceType.Moneyfrommaxlevel;
        isAdsBuy = !isMoney && maxLevel >= priceType.Adsfrommaxlevel;
    }

    public void ResetPrice()
    {
    }
}
