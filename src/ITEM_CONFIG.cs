/*
 * Asset table pairing each item ID with a name string.
 */
using UnityEngine;

public class ITEM_CONFIG : ScriptableObject
{
    public ITEM_CONFIGData[] dataArray;
}

[System.Serializable]
public class ITEM_CONFIGData
{
    public GameDefine.ITEM_ID ITEM_ID;
    public string Name;
}
