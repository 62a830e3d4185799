using UnityEngine;

/// <summary>
/// VIP tab of the specials dialog: the lock view until VIP unlocks, else the VIP offers and their
/// benefits.
/// </summary>
public class PanelVipController : MonoBehaviour
{
    public GameObject lockPanel;
    public GameObject unlockPanel;

    public void UpdateTextLock(int level)
    {
    }

    public void InitUI()
    {
    }

    public void CheckLockBuyButton()
    {
    }
}
