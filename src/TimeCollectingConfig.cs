using UnityEngine;

public class TimeCollectingConfig : ScriptableObject
{
    public TimeCollectingConfigData[] dataArray;
}

/// <summary>
/// One time-collect offer: Time is the production time sold, in seconds, since it multiplies the
/// money per second; Price is in gems.
/// </summary>
[System.Serializable]
public class TimeCollectingConfigData
{
    public string Time;
    public string Price;
}
