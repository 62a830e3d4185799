using UnityEngine;

public class LUCKY_SPIN_CONFIG : ScriptableObject
{
    public LUCKY_SPIN_CONFIGData[] dataArray;
}

/// <summary>
/// One slot of the wheel, in wheel order (LuckySpinTrack counts gifts by this index); Rate is its
/// weight among all slots.
/// </summary>
[System.Serializable]
public class LUCKY_SPIN_CONFIGData
{
    public GameDefine.ITEM_ID ITEM_ID;
    public int Amount;
    public int Rate;
}
