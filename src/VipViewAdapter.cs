/*
 * Builds the VIP benefit list by creating one big or small row prefab per config entry and filling
 * it through that row's InitUI.
 */
using UnityEngine;

public class VipViewAdapter : MonoBehaviour
{
    [SerializeField]
    private Transform panelBigProfit;
    [SerializeField]
    private Transform scvSmallProfit;
    [SerializeField]
    private VipBigProfitViewController bigProfitPrefab;
    [SerializeField]
    private VipSmallProfitViewController smallProfitPrefab;

    /// <summary>
    /// One row per benefit: Big ones in panelBigProfit, Small ones in scvSmallProfit.
    /// </summary>
    public void InitUI(VIP_CONFIGData[] profits)
    {
        // Any entry not marked Big becomes a small row. Passing false keeps each prefab's local
        // layout under its new parent.
        foreach (VIP_CONFIGData data in profits)
        {
            if (data.VIP_PROFIT == GameDefine.Vip_Profit.Big)
                Instantiate(bigProfitPrefab, panelBigProfit, false).InitUI(data);
            else
                Instantiate(smallProfitPrefab, scvSmallProfit, false).InitUI(data);
        }
    }
}
