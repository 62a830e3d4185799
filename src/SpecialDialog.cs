/*
 * Shows a tabbed dialog with four panels, VIP, lucky spin, quests and time collect, each switched
 * between a lock view and an unlocked view according to FeatureUnlockManager. Awake wires every
 * TabGroup to one selection handler and caches the panels, the close button and the quest badge.
 * OnSetup stores which tab to focus, and the start of the show animation switches to that tab,
 * initializes the active unlocked panel and grays out the tabs of locked features. While the
 * dialog is visible, Update keeps the quest tab's notify badge in step with finished daily quests
 * and achievements.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialDialog : BaseDialog
{
    /// <summary>
    /// Tabs are told apart throughout by their GameObject names, so the names in the scene and the
    /// string case labels in this class must match exactly, tap_vip included.
    /// </summary>
    TabController tabController;
    TabGroup[] tabGroups;

    PanelVipController panelVip;
    LuckySpin panelSpin;
    PanelQuestController panelQuest;
    TimeTabControl panelTime;

    Button btnClose;

    GameObject questNotify;

    /// <summary>
    /// Only matters if the dialog is shown without OnSetup, since OnSetup always overwrites it with
    /// the param's index or 0.
    /// </summary>
    int currentFocusTabIndex = 3;

    private void Awake()
    {
        tabController = transform.GetComponentInChildren<TabController>();
        tabGroups = transform.GetComponentsInChildren<TabGroup>();
        // A single handler serves all tabs and branches on the selected tab's name.
        foreach (var t in tabGroups)
        {
            t.onTabSelected += Tab_onTabSelected;
            if (t.name == "tab_quest")
            {
                // Requires a tab named tab_quest with a child named notify, since questNotify is
                // used below with no null check.
                questNotify = t.transform.Find("notify").gameObject;
            }
        }

        panelVip = transform.GetComponentInChildren<PanelVipController>();
        panelSpin = transform.GetComponentInChildren<LuckySpin>();
        panelQuest = transform.GetComponentInChildren<PanelQuestController>();
        panelTime = transform.GetComponentInChildren<TimeTabControl>();
        btnClose = transform.Find("btn_cancel").GetComponent<Button>();

        btnClose.onClick.AddListener(() =>
        {
            // Clicks on close do nothing while panelSpin reports a spin in progress; otherwise the
            // dialog hides and the gameplay view's notify flag is turned off.
            if (panelSpin.Spinning)
                return;
            DialogManager.Instance.HideDialog(this);
            GameplayView.instance.SetNotifyEnable(false);
        });

        questNotify.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // The badge is refreshed each frame only while DialogManager reports this dialog as
        // visible.
        if (DialogManager.Instance.IsDialogVisible(DialogIndex.uiSpecials))
        {
            // Either a finished daily quest or a finished achievement is enough to show the badge.
            bool show = DailyQuestManager.Instance.HasCompleteQuests() ||
                AchievementActionManager.Instance.HasCompleteAchivement();
            questNotify.SetActive(show);
        }
    }

    public override void OnSetup(DialogParam param = null)
    {

        base.OnSetup(param);
        if (param != null)
        {
            // A param of any other DialogParam type fails this cast with an InvalidCastException;
            // a null param focuses tab 0.
            currentFocusTabIndex = ((SpeicalDialogParam)param).FocusTabIndex;
        }
        else
        {
            currentFocusTabIndex = 0;
        }
    }

    protected override void OnEndShowAnimation()
    {
        base.OnEndShowAnimation();
    }
    private void Tab_onTabSelected(TabGroup tab)
    {
        // A locked feature shows its lock panel, with the unlock level taken from the unlock
        // config for VIP, spin and time; an unlocked one shows its unlock panel and runs that
        // panel's own init. A name matching no case leaves every panel as it was.
        switch (tab.name)
        {
            case "tap_vip":
                if (!FeatureUnlockManager.Instance.IsFeatureAvailable(GameDefine.FEATURE_ID.VIP))
                {
                    panelVip.lockPanel.gameObject.SetActive(true);
                    panelVip.unlockPanel.gameObject.SetActive(false);
                    var level = ConfigManager.Instance.UnlockFeatureConfig.GetLevelUnlockFeature(GameDefine.FEATURE_ID.VIP);
                    panelVip.UpdateTextLock(level);
                }
                else
                {
                    panelVip.lockPanel.gameObject.SetActive(false);
                    panelVip.unlockPanel.gameObject.SetActive(true);
                    panelVip.InitUI();
                }
                break;
            case "tab_spin":
                if (!FeatureUnlockManager.Instance.IsFeatureAvailable(GameDefine.FEATURE_ID.LUCKYSPIN))
                {
                    panelSpin.lockPanel.gameObject.SetActive(true);
                    panelSpin.unlockPanel.gameObject.SetActive(false);
                    var level = ConfigManager.Instance.UnlockFeatureConfig.GetLevelUnlockFeature(GameDefine.FEATURE_ID.LUCKYSPIN);
                    panelSpin.UpdateTextLock(level);
                }
                else
                {
                    panelSpin.lockPanel.gameObject.SetActive(false);
                    panelSpin.unlockPanel.gameObject.SetActive(true);
                    panelSpin.InitSpin();
                }
                break;
            case "tab_quest":
                if (!FeatureUnlockManager.Instance.IsFeatureAvailable(GameDefine.FEATURE_ID.QUEST_ACHIEVEMENT))
                {
                    panelQuest.lockPanel.gameObject.SetActive(true);
                    panelQuest.unlockPanel.gameObject.SetActive(false);
                }
                else
                {
                    panelQuest.lockPanel.gameObject.SetActive(false);
                    panelQuest.unlockPanel.gameObject.SetActive(true);
                    panelQuest.InitUI();
                }
                break;
            case "tab_time":
                if (!FeatureUnlockManager.Instance.IsFeatureAvailable(GameDefine.FEATURE_ID.TIME_COLLECT))
                {
                    panelTime.lockPanel.gameObject.SetActive(true);
                    panelTime.unlockPanel.gameObject.SetActive(false);
                    var level = ConfigManager.Instance.UnlockFeatureConfig.GetLevelUnlockFeature(GameDefine.FEATURE_ID.TIME_COLLECT);
                    panelTime.UpdateTextLock(level);
                }
                else
                {
                    panelTime.lockPanel.gameObject.SetActive(false);
                    panelTime.unlockPanel.gameObject.SetActive(true);
                    panelTime.InitTime();
                }
                break;
        }
    }

    protected override void OnBeginShowAnimation()
    {
        base.OnBeginShowAnimation();
        // SwitchTab runs before the chain below so its activeSelf checks read the panels as the
        // switch left them. The chain tests VIP, then quests, then spin and initializes at most
        // one panel; the time panel is not part of it.
        tabController.SwitchTab(currentFocusTabIndex);

        // init panel ui; a locked feature keeps the lock view the tab handler set.
        if (panelVip.gameObject.activeSelf && FeatureUnlockManager.Instance.IsFeatureAvailable(GameDefine.FEATURE_ID.VIP))
        {
            panelVip.lockPanel.gameObject.SetActive(false);
            panelVip.unlockPanel.gameObject.SetActive(true);
            panelVip.InitUI();
        }
        else if (panelQuest.gameObject.activeSelf && FeatureUnlockManager.Instance.IsFeatureAvailable(GameDefine.FEATURE_ID.QUEST_ACHIEVEMENT))
        {
            panelQuest.lockPanel.gameObject.SetActive(false);
            panelQuest.unlockPanel.gameObject.SetActive(true);
            panelQuest.InitUI();
        }
        else if (panelSpin.gameObject.activeSelf && FeatureUnlockManager.Instance.IsFeatureAvailable(GameDefine.FEATURE_ID.LUCKYSPIN))
        {
            panelSpin.lockPanel.gameObject.SetActive(false);
            panelSpin.unlockPanel.gameObject.SetActive(true);
            panelSpin.InitSpin();
        }

        // Runs on every show, so each tab's tint follows the unlock state at the moment the dialog
        // opens.
        CheckFeatureUnlock();
        
    }

    public void UpdateVipButton()
    {
        // Passes straight through to the VIP panel's buy-button lock check.
        panelVip.CheckLockBuyButton();
    }

    private void CheckFeatureUnlock()
    {
        // The gray material is fetched once per call by its resource name and shared by every
        // locked tab's background and icon.
        var grayScale = SimpleResourcesManager.Instance.GetMaterial("GrayScale");
        foreach (var tg in tabGroups)
        {
            var btn = tg.GetComponent<Button>();
            var bg = tg.GetComponent<Image>();
            // Every TabGroup needs an Image component and a child named Image, since both are
            // fetched before the name is checked.
            var icon = tg.transform.Find("Image").GetComponent<Image>();
            switch (tg.name)
            {
                case "tap_vip":
                    if (FeatureUnlockManager.Instance.IsFeatureAvailable(GameDefine.FEATURE_ID.VIP))
                    {
                        // A null material makes a UI Image fall back to its default material,
                        // undoing the gray tint.
                        bg.material = null;
                        icon.material = null;
                    }
                    else
                    {
                        bg.material = grayScale;
                        icon.material = grayScale;
                    }
                    break;
                case "tab_spin":
                    if (FeatureUnlockManager.Instance.IsFeatureAvailable(GameDefine.FEATURE_ID.LUCKYSPIN))
                    {
                        bg.material = null;
                        icon.material = null;
                    }
                    else
                    {
                        bg.material = grayScale;
                        icon.material = grayScale;
                    }
                    break;
                case "tab_quest":
                    if (FeatureUnlockManager.Instance.IsFeatureAvailable(GameDefine.FEATURE_ID.QUEST_ACHIEVEMENT))
                    {
                        bg.material = null;
                        icon.material = null;
                    }
                    else
                    {
                        bg.material = grayScale;
                        icon.material = grayScale;
                    }
                    break;
                case "tab_time":
                    if (FeatureUnlockManager.Instance.IsFeatureAvailable(GameDefine.FEATURE_ID.TIME_COLLECT))
                    {
                        bg.material = null;
                        icon.material = null;
                    }
                    else
                    {
                        bg.material = grayScale;
                        icon.material = grayScale;
                    }
                    break;
            }
        }
    }
}
