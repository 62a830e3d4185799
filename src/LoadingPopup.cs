/*
 * Loading overlay with an optional cancel button and an optional timeout. Setup reads a
 * LoadingPopupParam, shows the cancel button when allowed, and schedules a LeanTween delayed call
 * that hides the overlay and then runs the param's timeout callback. Starting the hide animation
 * cancels that call, so an overlay hidden in time never runs the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Simple_Utility_Template;

public class LoadingPopup : BaseDialog
{
    Button btnCancel;
    /// <summary>
    /// Id of the scheduled delayed call, kept so OnBeginHideAnimation can cancel it.
    /// </summary>
    int timeoutId;

    void Awake()
    {
        btnCancel = transform.Find("btn_cancel").GetComponent<Button>();
        btnCancel.onClick.AddListener(delegate { DialogManager.Instance.HideDialog(this); });
    }

    public override void OnSetup(DialogParam param = null)
    {
        base.OnSetup(param);
        LoadingPopupParam p = param as LoadingPopupParam;

        // Without a LoadingPopupParam the overlay is cancelable and gets no timer.
        bool isCancelable = true;
        if (p != null)
        {
            // The overlay is cancelable when asked to be or when TimeOut is 0. Any TimeOut above 0
            // schedules the timer, which hiding the overlay cancels.
            isCancelable = p.IsCancelable || p.TimeOut == 0f;
            if (p.TimeOut > 0f)
            {
                // Example: TimeOut 15 with IsCancelable false hides the button, then after 15
                // seconds hides the overlay and runs TimeoutCallBack.
                timeoutId = LeanTween.delayedCall(p.TimeOut, () =>
                {
                    DialogManager.Instance.HideDialog(this);

                    if (p.TimeoutCallBack != null)
                    {
                        p.TimeoutCallBack();
                    }
                }).id;
            }
            
        }
        btnCancel.gameObject.SetActive(isCancelable);

    }

    protected override void OnBeginHideAnimation()
    {
        base.OnBeginHideAnimation();
        LeanTween.cancel(timeoutId);
    }

    protected override void OnBeginShowAnimation()
    {
        base.OnBeginShowAnimation();
    }
    protected override void OnEndHideAnimation()
    {
        base.OnEndHideAnimation();
    }

    protected override void OnEndShowAnimation()
    {
        base.OnEndShowAnimation();
    }
}
