/*
 * Opens and closes dialogs by DialogIndex. Each dialog is made once from its prefab under this
 * object and cached. visibleDialogs keeps the open ones from oldest to newest, and HideDialog
 * removes a dialog from that list before the dialog's own hide runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Simple_Utility_Template;

/// <summary>
/// Loads each dialog from Resources "Dialog/" + its DialogIndex name on first use and keeps it.
/// Several dialogs may be open at once; the last shown is on top.
/// </summary>
public class DialogManager : Singleton_Template<DialogManager>
{
    private Dictionary<DialogIndex, BaseDialog> dicDialog = new Dictionary<DialogIndex, BaseDialog>();
    private List<BaseDialog> visibleDialogs = new List<BaseDialog>();

    void Update()
    {
        // Escape closes only the newest dialog, and only when that dialog allows it; older ones
        // stay open.
        if (Input.GetKeyDown(KeyCode.Escape) && visibleDialogs.Count > 0)
        {
            BaseDialog top = visibleDialogs[visibleDialogs.Count - 1];
            if (top.CanHideOnBackButton)
                HideDialog(top);
        }
    }

    public void ShowDialog(DialogIndex index, object param = null, bool isHideCurrent = false, Action callback = null)
    {
        if (isHideCurrent && visibleDialogs.Count > 0)
            HideDialog(visibleDialogs[visibleDialogs.Count - 1]);

        BaseDialog dialog = GetDialog(index);
        // Remove then Add moves an already open dialog to the top without listing it twice.
        // SetAsLastSibling draws it above its siblings.
        visibleDialogs.Remove(dialog);
        visibleDialogs.Add(dialog);
        dialog.transform.SetAsLastSibling();
        // A param that is not a DialogParam reaches the dialog as null.
        dialog.ShowDialog(param as DialogParam, callback);
    }

    public void HideDialog(BaseDialog dialog, bool isWaitForAnim = true, Action callback = null)
    {
        // A dialog that is not open is ignored, callback included, so a second hide does nothing.
        if (!visibleDialogs.Remove(dialog))
            return;
        dialog.HideDialog(isWaitForAnim, callback);
    }

    public void HideDialog(DialogIndex index)
    {
        BaseDialog dialog = GetVisibleDialogById(index);
        if (dialog != null)
            HideDialog(dialog);
    }

    public bool IsDialogVisible(DialogIndex index)
    {
        return GetVisibleDialogById(index) != null;
    }

    public BaseDialog GetVisibleDialogById(DialogIndex index)
    {
        BaseDialog dialog;
        if (dicDialog.TryGetValue(index, out dialog) && visibleDialogs.Contains(dialog))
            return dialog;
        return null;
    }

    private BaseDialog GetDialog(DialogIndex index)
    {
        BaseDialog dialog;
        // The null check also catches a cached dialog that Unity has destroyed, which is then
        // loaded again.
        if (!dicDialog.TryGetValue(index, out dialog) || dialog == null)
        {
            GameObject prefab = Resources.Load<GameObject>("Dialog/" + index.ToString());
            GameObject go = Instantiate(prefab, transform, false);
            go.name = index.ToString();
            dialog = go.GetComponent<BaseDialog>();
            dicDialog[index] = dialog;
        }
        return dialog;
    }
}
