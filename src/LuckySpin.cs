using UnityEngine;

/// <summary>
/// Lucky spin tab of the specials dialog: the lock view until the spin unlocks, else the wheel.
/// Spinning is true while the wheel turns.
/// </summary>
public class LuckySpin : MonoBehaviour
{
    public GameObject lockPanel;
    public GameObject unlockPanel;

    public bool Spinning { get; private set; }

    public void UpdateTextLock(int level)
    {
    }

    public void InitSpin()
    {
    }
}
