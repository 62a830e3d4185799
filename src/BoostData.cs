/// <summary>
/// Boost state: time is the start in DateTime ticks, limitTime the duration in ms, gemPrice the
/// current gem price (0 means the configured one).
/// </summary>
[System.Serializable]
public class BoostData
{
    public int id;
    public ulong time;
    public ulong limitTime;
    public bool bought;
    public long gemPrice;
}
