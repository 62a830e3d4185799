using UnityEngine;

/// <summary>
/// Quest tab of the specials dialog: the lock view until quests unlock, else the daily quests and
/// the achievements.
/// </summary>
public class PanelQuestController : MonoBehaviour
{
    public GameObject lockPanel;
    public GameObject unlockPanel;

    public void InitUI()
    {
    }
}
