using UnityEngine;

public class BOOST_CONFIG : ScriptableObject
{
    public BOOST_CONFIGData[] dataArray;

    public BOOST_CONFIGData GetBoostInfoByID(int id)
    {
        return System.Array.Find(dataArray, d => (int)d.BOOSTID == id);
    }
}

/// <summary>
/// Price is in gems; Time is the boost's duration in milliseconds.
/// </summary>
[System.Serializable]
public class BOOST_CONFIGData
{
    public GameDefine.BoostID BOOSTID;
    public string Name;
    public string Detail;
    public int Price;
    public int Time;
}
