using UnityEngine;

public class VIP_CONFIG : ScriptableObject
{
    public VIP_CONFIGData[] dataArray;
}

/// <summary>
/// One VIP benefit. VIP_PROFIT says whether it is listed as a big or a small benefit; Description
/// may hold {0} for Total_amount.
/// </summary>
[System.Serializable]
public class VIP_CONFIGData
{
    public GameDefine.Vip_Profit VIP_PROFIT;
    public GameDefine.ITEM_ID ITEM_ID;
    public GameDefine.Reward_Type REWARD_TYPE;
    public int Total_amount;
    public string Description;
}
