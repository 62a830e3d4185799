/*
 * Drives a dialog's show and hide sequence and defines the parameter objects passed into it.
 * ShowDialog activates the object, calls OnSetup with a DialogParam, then runs the optional
 * BaseDialogAnimation on the same GameObject, with OnEndShowAnimation and the caller's callback at
 * its end. HideDialog mirrors this and deactivates the object only after the hide hooks finish.
 * Each DialogParam subclass carries the data for one kind of dialog.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static GameDefine;


/// <summary>
/// Default animation that does nothing and invokes the callback immediately. An override must call
/// the callback when it finishes, or the dialog's end hook and the caller's callback never run.
/// </summary>
public class BaseDialogAnimation : MonoBehaviour
{
    public virtual void ShowAnimation(Action callBack)
    {
        if(callBack != null) callBack();
    }

    public virtual void HideAnimation(Action callBack)
    {
        if(callBack != null) callBack();
    }
}

/// <summary>
/// A dialog shown and hidden by DialogManager: OnSetup, then the show animation between
/// OnBeginShowAnimation and OnEndShowAnimation; on hide the same with the hide animation.
/// </summary>
public class BaseDialog : MonoBehaviour
{
    public bool CanHideOnBackButton = true;

    public virtual void OnSetup(DialogParam param = null)
    {
    }

    protected virtual void OnBeginShowAnimation()
    {
    }

    protected virtual void OnEndShowAnimation()
    {
    }

    protected virtual void OnBeginHideAnimation()
    {
    }

    protected virtual void OnEndHideAnimation()
    {
    }

    /// <summary>
    /// The object is activated before OnSetup, so setup code runs on an active object. The caller's
    /// callback fires only after OnEndShowAnimation, which may be synchronous when no animation
    /// component exists.
    /// </summary>
    public void ShowDialog(DialogParam param, Action callback = null)
    {
        gameObject.SetActive(true);
        OnSetup(param);
        OnBeginShowAnimation();
        PlayAnimation(true, () =>
        {
            OnEndShowAnimation();
            callback?.Invoke();
        });
    }

    /// <summary>
    /// OnBeginHideAnimation runs either way. With isWaitForAnim false, done runs inline, so the
    /// dialog is deactivated and the callback invoked before HideDialog returns.
    /// </summary>
    public void HideDialog(bool isWaitForAnim = true, Action callback = null)
    {
        OnBeginHideAnimation();
        Action done = () =>
        {
            OnEndHideAnimation();
            // Deactivating after OnEndHideAnimation lets that hook still run on an active object.
            gameObject.SetActive(false);
            callback?.Invoke();
        };
        if (isWaitForAnim)
            PlayAnimation(false, done);
        else
            done();
    }

    private void PlayAnimation(bool isShow, Action callback)
    {
        // The component is looked up on every call. If none is attached, the callback runs at once
        // and show or hide completes synchronously.
        BaseDialogAnimation anim = GetComponent<BaseDialogAnimation>();
        if (anim == null)
            callback();
        else if (isShow)
            anim.ShowAnimation(callback);
        else
            anim.HideAnimation(callback);
    }
}

/// <summary>
/// Empty base type, so ShowDialog and OnSetup accept any of the parameter classes below, or null.
/// </summary>
public class DialogParam { }

public class LevelUpDialogParam : DialogParam
{
    /// <summary>
    /// Hiding the parameterless constructor leaves the data-taking constructor as the only way to
    /// build one outside the class.
    /// </summary>
    private LevelUpDialogParam() { }

    private LEVEL_CONFIGData data;
    public LevelUpDialogParam(LEVEL_CONFIGData data) { this.data = data; }
    public LEVEL_CONFIGData Data { get{return this.data;} set{this.data = value;} }
}

public class UnlockDialogParam : DialogParam
{
    /// <summary>
    /// Starts as an empty list rather than null, so callers can add IDs straight away.
    /// </summary>
    public List<FEATURE_ID> listUnlockID = new List<FEATURE_ID>();
}

public class NewPlantDialogParam : DialogParam
{
    public int level;
    public string money;
    public float time;
    public string maxMoney;
    public float maxTime;
}

public class UpgradeDialogParam : DialogParam
{
    public int id;
    public int level;
}

public class OfferDialogParam : DialogParam
{
    public BOOST_CONFIGData cfData;
}

public class ConfirmPopupParam : DialogParam
{

    /// <summary>
    /// Private constructor forces title and content to be given; the confirm flag defaults to
    /// false (a single confirm button) and all three callbacks to null.
    /// </summary>
    private ConfirmPopupParam() { }

    private bool isConfirmContent;
    public bool IsConfirmContent { get { return this.isConfirmContent; } set { this.isConfirmContent = value; } }
    private string content;
    public string Content { get { return this.content; } set { this.content = value; } }
    private Action yesCallBack;
    public Action YesCallBack { get { return this.yesCallBack; } set { this.yesCallBack = value; } }
    private Action noCallBack;
    public Action NoCallBack { get { return this.noCallBack; } set { this.noCallBack = value; } }
    private string title;
    public string Title { get { return this.title; } set { this.title = value; } }

    private Action closeCallBack;
    public Action CloseCallBack { get { return this.closeCallBack; } set { this.closeCallBack = value; } }

    /// <summary>
    /// The isConfirmPopup argument is stored as IsConfirmContent. For example, new
    /// ConfirmPopupParam("t", "c") yields false and three null callbacks.
    /// </summary>
    public ConfirmPopupParam(string title, string content, bool isConfirmPopup = false, Action yesCB = null, Action noCB = null, Action closeCB = null)
    {
        this.isConfirmContent = isConfirmPopup;
        this.content = content;
        this.title = title;
        this.yesCallBack = yesCB;
        this.noCallBack = noCB;
        this.closeCallBack = closeCB;
    }
}

public class LoadingPopupParam : DialogParam
{

    private LoadingPopupParam() { }

    private bool isCancelable;
    public bool IsCancelable { get { return this.isCancelable; } set { this.isCancelable = value; } }

    private float timeOut;
    public float TimeOut { get { return this.timeOut; } set { this.timeOut = value; } }

    private Action timeoutCallBack;
    public Action TimeoutCallBack { get { return this.timeoutCallBack; } set { this.timeoutCallBack = value; } }

    /// <summary>
    /// TimeOut defaults to 0 and the callback to null. This class only stores them, so any timing
    /// behavior belongs to whichever dialog reads the parameters.
    /// </summary>
    public LoadingPopupParam(bool canCancel, float timeOut = 0, Action timeOutCallBack = null)
    {
        this.IsCancelable = canCancel;
        this.TimeOut = timeOut;
        this.timeoutCallBack = timeOutCallBack;
    }
}

public class SpeicalDialogParam : DialogParam
{

    private SpeicalDialogParam() { }
    private int focusTabIndex;
    public int FocusTabIndex { get { return this.focusTabIndex; } set { this.focusTabIndex = value; } }

    /// <summary>
    /// This is the only public constructor, so a focus tab index must always be supplied.
    /// </summary>
    public SpeicalDialogParam(int focusTabIndex)
    {
        this.focusTabIndex = focusTabIndex;
    }
}
