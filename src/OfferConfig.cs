using UnityEngine;

public class OfferConfig : ScriptableObject
{
    public OfferConfigData[] dataArray;
}

/// <summary>
/// Offer timings in seconds of play, per boost (see CheckRuleOffer.SetupConfig): Timeactive is the
/// wait or the counting window, Timedelay the pause after an offer, Valuelimittoactive the count
/// that triggers it. For ADS_ACTION they are the seconds a pot button's ad stays on and off.
/// </summary>
[System.Serializable]
public class OfferConfigData
{
    public GameDefine.BoostID BOOSTID;
    public int Timeactive;
    public float Timedelay;
    public int Valuelimittoactive;
}
