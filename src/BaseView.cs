/*
 * Base class for UI screens that shows and hides a view through a DoozyUI UIElement when one is on
 * the object, or else through a BaseViewAnimation. With a UIElement, the lifecycle hooks (OnShow,
 * OnHide and the end-of-animation hooks) fire from listeners on the element's animation events.
 * Without one, the animation callbacks call OnShow and OnHide directly. OnSetup runs before every
 * show.
 */
using System;
using DoozyUI;
using UnityEngine;
using UnityEngine.Events;

public class BaseView : MonoBehaviour
{
    public ViewIndex viewIndex;
    public BaseViewAnimation baseAnimation;
    protected bool hasInitSound = false;

    private UIElement m_uiElement;
    /// <summary>
    /// Lazy getter so lifecycle listeners are added once; Awake goes through it.
    /// </summary>
    protected UIElement UiElement
    {
        get
        {
            if (m_uiElement == null)
            {
                m_uiElement = GetComponent<UIElement>();
                if (m_uiElement != null)
                {
                    m_uiElement.OnInAnimationsStart.AddListener(OnShow);
                    m_uiElement.OnInAnimationsFinish.AddListener(OnEndShowAnimation);
                    m_uiElement.OnOutAnimationsStart.AddListener(OnHide);
                    m_uiElement.OnOutAnimationsFinish.AddListener(OnEndHideAnimation);
                }
            }

            return m_uiElement;
        }
    }

    private void Awake()
    {
        // The search includes this object itself, and its result replaces any value set in the
        // inspector.
        baseAnimation = this.GetComponentInChildren<BaseViewAnimation>();
        _ = UiElement;
    }

    public void ShowView(ViewParam param = null, System.Action callback = null)
    {
        // OnSetup runs before either show path, so subclasses can fill in data from param before
        // the view appears.
        OnSetup(param);

        if (UiElement != null)
        {
            // The object is activated before Show; OnShow then arrives through the
            // OnInAnimationsStart listener rather than being called here.
            gameObject.SetActive(true);
            UiElement.Show(false);
            LogHandler.Log("Show View: " + this.gameObject.name);
        }
        else if (baseAnimation != null)
        {
            // The base BaseViewAnimation runs this callback at once, so OnShow follows immediately
            // unless a subclass delays it.
            baseAnimation.ShowAnimation(() =>
            {
                OnShow();
                callback?.Invoke();
            });
        }
    }

    public virtual void OnSetup(ViewParam param = null)
    {
        if (!hasInitSound)
        {
            // The flag is set first so the UI sound setup runs once per instance, however many
            // times the view is shown.
            hasInitSound = true;
            SimpleSoundManager.Instance.InitDefaultSoundForUI(GetComponent<RectTransform>());
        }
    }

    public virtual void OnShow()
    {
    }

    public void HideView(bool isWaitForAnim = true, System.Action callback = null)
    {
        if (UiElement != null)
        {
            UiElement.Hide(isWaitForAnim);
        }
        else if (baseAnimation != null)
        {
            // The object is deactivated only once the hide animation reports completion, and
            // OnHide runs after that.
            baseAnimation.HideAnimation(() =>
            {
                gameObject.SetActive(false);
                OnHide();
                callback?.Invoke();
            });
        }
    }

    public virtual void OnHide()
    {
    }

    public virtual void OnEndHideAnimation()
    {
        
    }

    public virtual void OnEndShowAnimation()
    {
        
    }
}
