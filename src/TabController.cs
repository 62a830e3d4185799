using UnityEngine;

/// <summary>
/// Tab strip over the TabGroups below it, numbered in child order: one tab is selected at a time
/// and only its panel is shown.
/// </summary>
public class TabController : MonoBehaviour
{
    private TabGroup[] tabGroups;

    private TabGroup[] TabGroups
    {
        get
        {
            if (tabGroups == null)
                tabGroups = GetComponentsInChildren<TabGroup>(true);
            return tabGroups;
        }
    }

    public void SwitchTab(int index)
    {
        for (int i = 0; i < TabGroups.Length; i++)
        {
            if (i != index)
                TabGroups[i].SetSelected(false);
        }
        TabGroups[index].SetSelected(true);
    }

    public void SwitchTab(GameDefine.TAB_ID tabId)
    {
        SwitchTab((int)tabId);
    }

    public void SwitchTab(TabGroup tabGroup)
    {
        SwitchTab(System.Array.IndexOf(TabGroups, tabGroup));
    }
}
