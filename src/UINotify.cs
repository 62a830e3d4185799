/*
 * Slide-in notification banner with a queue. Show fills the header icon, title and optional
 * reward, slides the banner up and starts an auto-hide timer. A Show call made while a banner is
 * up or sliding away is stored instead. Hide, triggered by a tap or by the timer, slides the
 * banner below its anchor. When that finishes it clears the flags and shows the oldest stored
 * request.
 */
using System.Collections.Generic;
using DG.Tweening;
using Simple_Utility_Template;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UINotify : Singleton_Template<UINotify>
{
    /// <summary>
    /// Snapshot of Show's arguments, kept while another banner occupies the slot.
    /// </summary>
    private struct NotifyContent
    {
        public Sprite iconHeader;
        public string title;
        public Sprite reward;
        public int amount;
        public float timeOut;
    }

    private RectTransform m_rectTrans;

    private Image icon_header;
    private TextMeshProUGUI lblTitle;
    private TextMeshProUGUI lblRewardNum;

    private Transform rewardGroup;
    private Image icon_Reward;

    private Sprite iconDefault;

    private Button btn;

    //AutoAlignTextIconGroup
    private Transform alignGroup;
    private AutoAlignTextIconGroup alignGroupComp;

    /// <summary>
    /// Stays true from Show until the slide-out finishes, so requests that arrive during the hide
    /// are queued too.
    /// </summary>
    private bool isShowUp;
    /// <summary>
    /// Blocks a second Hide, for example a tap and the timer together, from starting another
    /// slide-out.
    /// </summary>
    private bool isHiding;
    private int hideTimerId;

    private void Awake()
    {
        m_rectTrans = GetComponent<RectTransform>();
        Transform panel = transform.Find("panel");
        icon_header = panel.Find("icon_header").GetComponent<Image>();
        iconDefault = icon_header.sprite;
        lblTitle = panel.Find("lblName").GetComponent<TextMeshProUGUI>();

        rewardGroup = panel.Find("reward");
        alignGroup = rewardGroup.Find("AlignGroup");
        // The amount text is set through this alignment component rather than directly on
        // lblRewardNum.
        alignGroupComp = rewardGroup.GetComponent<AutoAlignTextIconGroup>();
        icon_Reward = alignGroup.Find("iconReward").GetComponent<Image>();
        lblRewardNum = alignGroup.Find("lblNum").GetComponent<TextMeshProUGUI>();


        btn = transform.GetComponent<Button>();
        // A tap on the banner hides it early.
        btn.onClick.AddListener(() =>
        {
            Hide();
        });
    }

    /// <summary>
    /// First in, first out: Hide's completion takes index 0.
    /// </summary>
    private List<NotifyContent> pendingNotifyContent = new List<NotifyContent>();

    public void Show(Sprite iconHeader, string title, Sprite reward, int amount, float timeOut = 5)
    {
        if (isShowUp)
        {
            NotifyContent content = new NotifyContent
            {
                iconHeader = iconHeader,
                title = title,
                reward = reward,
                amount = amount,
                timeOut = timeOut
            };
            pendingNotifyContent.Add(content);
            return;
        }
        if (iconHeader == null)
        {
            icon_header.sprite = iconDefault;
        }
        else
        {
            icon_header.sprite = iconHeader;
        }

        lblTitle.text = title;

        // A null reward sprite or an amount of 0 hides the whole reward row; amount 50 with a
        // sprite shows the icon and "50".
        if (reward == null || amount == 0)
        {
            rewardGroup.gameObject.SetActive(false);
        }
        else
        {
            rewardGroup.gameObject.SetActive(true);
            icon_Reward.sprite = reward;
            alignGroupComp.SetText(amount.ToString());
        }

        isShowUp = true;
        // With a banner ad showing, the notice stops at y 75 instead of 0.
        float bottomOffset = AdsManager.Instance.IsShowingBannerAds ? 75 : 0;
        m_rectTrans.DOAnchorPos(new Vector2(0, bottomOffset), 0.5f).SetEase(Ease.OutQuad);

        // Auto-hide after timeOut seconds; the timer of a banner tapped away earlier is cancelled,
        // so it cannot hide this one early.
        LeanTween.cancel(hideTimerId);
        hideTimerId = LeanTween.delayedCall(timeOut, () =>
        {
            Hide();
        }).id;
    }

    private void Show(NotifyContent notifyContent)
    {
        Show(notifyContent.iconHeader, notifyContent.title, notifyContent.reward, notifyContent.amount,
            notifyContent.timeOut);

        // The notify sound is played here, so only banners released from the queue get it from
        // this class.
        SimpleSoundManager.Instance.PlayMusic(GameDefine.SOUND_EVENT.notifyShowing, false);
    }

    public void Hide()
    {
        if (isHiding)
        {
            return;
        }

        isHiding = true;

        // For a size of (600, 160), the target is (0, -160), one full height below the anchor.
        Vector2 notshowPos = m_rectTrans.sizeDelta;
        notshowPos.y = -notshowPos.y;
        notshowPos.x = 0;
        m_rectTrans.DOAnchorPos(notshowPos, 0.5f).SetEase(Ease.InQuad).onComplete = () =>
        {
            // The flags are cleared before the next Show so that call displays at once instead of
            // queueing again.
            isShowUp = false;
            isHiding = false;
            
            if (pendingNotifyContent.Count > 0)
            {
                Show(pendingNotifyContent[0]);
                pendingNotifyContent.RemoveAt(0);
            }
        };
    }
}
