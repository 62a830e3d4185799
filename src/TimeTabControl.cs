using UnityEngine;

/// <summary>
/// Time tab of the specials dialog: the lock view until time collect unlocks, else the rows that
/// buy hours of production for gems.
/// </summary>
public class TimeTabControl : MonoBehaviour
{
    public GameObject lockPanel;
    public GameObject unlockPanel;

    public void UpdateTextLock(int level)
    {
    }

    public void InitTime()
    {
    }
}
