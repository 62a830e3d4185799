using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Time tab of the specials dialog: the lock view until time collect unlocks, else the rows that
/// buy hours of production for gems.
/// </summary>
public class TimeTabControl : MonoBehaviour
{
    public GameObject lockPanel;
    public GameObject unlockPanel;

    [SerializeField]
    private TextMeshProUGUI lblLock;
    [SerializeField]
    private GameObject timeItemPrefab;
    [SerializeField]
    private Transform content;

    private List<TimeCollectItems> items = new List<TimeCollectItems>();

    public void UpdateTextLock(int level)
    {
        lblLock.text = "Unlock at level " + level;
    }

    /// <summary>
    /// One row per offer of TimeCollectingConfig, set up again on each call so the rewards follow
    /// the current income.
    /// </summary>
    public void InitTime()
    {
        TimeCollectingConfigData[] offers = ConfigManager.Instance.TimeCollectConfig.dataArray;
        for (int i = 0; i < offers.Length; i++)
        {
            if (i == items.Count)
                items.Add(Instantiate(timeItemPrefab, content, false).GetComponent<TimeCollectItems>());
            items[i].Setup(i, offers[i]);
        }
    }
}
