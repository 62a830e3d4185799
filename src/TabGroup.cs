using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One tab of a TabController, on the tab's button: tapping it selects the tab, which shows its
/// panel and raises onTabSelected.
/// </summary>
public class TabGroup : MonoBehaviour
{
    public event Action<TabGroup> onTabSelected;

    public GameObject panel;

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            GetComponentInParent<TabController>().SwitchTab(this);
        });
    }

    public void SetSelected(bool isSelected)
    {
        panel.SetActive(isSelected);
        if (isSelected && onTabSelected != null)
            onTabSelected(this);
    }
}
