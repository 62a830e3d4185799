/*
 * Lists the features a level unlocked, one per line, and when it starts to hide, reveals the
 * buttons of the quest and leaderboard features if they are in that list.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Names the features a level has unlocked; as it closes, the buttons of those features come out.
/// </summary>
public class UnlockDialog : BaseDialog
{
    private TextMeshProUGUI lblFeature;
    private List<GameDefine.FEATURE_ID> listUnlockID;

    void Awake()
    {
        lblFeature = transform.Find("lblFeature").GetComponent<TextMeshProUGUI>();
        transform.Find("btn_claim").GetComponent<Button>().onClick.AddListener(() => DialogManager.Instance.HideDialog(this));
    }

    public override void OnSetup(DialogParam param = null)
    {
        base.OnSetup(param);
        // The param must be an UnlockDialogParam; another type fails the cast, and a null param
        // throws when its list is read.
        listUnlockID = ((UnlockDialogParam)param).listUnlockID;
        // Each id is written by its enum name.
        lblFeature.text = string.Join("\n", listUnlockID);
    }

    protected override void OnBeginHideAnimation()
    {
        // Relies on the list kept by OnSetup, so the dialog must be set up before it hides.
        if (listUnlockID.Contains(GameDefine.FEATURE_ID.QUEST_ACHIEVEMENT))
            GameplayView.instance.ShowSpecialButton();
        if (listUnlockID.Contains(GameDefine.FEATURE_ID.LEADERBOARD))
            TopBar.instance.ShowRankButton();
    }
}
