using UnityEngine;

/// <summary>
/// Holds the big and small VIP reward containers.
/// </summary>
public class VipViewAdapter : MonoBehaviour
{
    private Transform panelBigProfit;
    private Transform scvSmallProfit;
}
