using DG.Tweening;
using Simple_Utility_Template;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// MC Instance which appear in tutorial process, guide the player.
/// </summary>
public class MCPopupInstance : Singleton_Template<MCPopupInstance> {
	private bool hasMCShow;
	private bool isShowing;
	private int hideTimerId;
	private Image mc;
	private Image bubble;
	private TextMeshProUGUI talkText;
	private Tweener mcAnim;
	
	void Awake() {
		mc = transform.GetComponent<Image>();
		bubble = transform.GetChild(0).GetComponent<Image>();
		talkText = bubble.GetComponentInChildren<TextMeshProUGUI>();
		bubble.transform.localScale = Vector3.zero;
		talkText.gameObject.SetActive(false);

		// Keeps this guide alive across scene loads, so the singleton and its tweens survive scene
		// changes.
		MonoBehaviour.DontDestroyOnLoad(this);
	}

	void Start() {
		Vector2 pos = mc.GetComponent<RectTransform>().sizeDelta;
		// Starts one full width off to the left of its anchor, ready to slide in.
		pos.x = -pos.x;
		pos.y = 0;
		mc.GetComponent<RectTransform>().anchoredPosition = pos;
	}

	/// <summary>
	/// Show MC with the bubble talk, the speak of MC will be presented
	/// in bubble when its finish slide .
	/// </summary>
	public void ShowAndSpeak(string text, float showTime = 0) {
		// The line is spoken only once the slide-in and bubble pop have finished. If the guide is
		// already up, the text changes immediately. A new line cancels the Hide an earlier one
		// scheduled.
		LeanTween.cancel(hideTimerId);
		if (!hasMCShow) {
			DOMCShowAnimation(() => {
				hasMCShow = true;
				DoSpeak(text);

				// A showTime of 0 keeps the guide on screen until Hide is called.
				if (showTime != 0) {
					hideTimerId = LeanTween.delayedCall(showTime, () => {
						Hide();
					}).id;
				}

			});
		}
		else {
			DoSpeak(text);
			if (showTime != 0) {
				hideTimerId = LeanTween.delayedCall(showTime, () => {
					Hide();
				}).id;
			}
		}
	}

	private void DoSpeak(string text) {
		talkText.text = text;
		talkText.gameObject.SetActive(true);
	}

	/// <summary>
	/// Animation show MC up, when finish it will be open a bubble view
	/// to allow MC speak.
	/// </summary>
	private void DOMCShowAnimation(Action callback) {
		// Kills any slide or bubble tween still running, for example a Hide slide-out, so two tweens
		// don't fight over the guide.
		isShowing = true;
		mcAnim.Kill();
		DOTween.Kill(bubble.transform);
		Vector2 pos = Vector2.zero;
		// Lifted 75 units while a banner ad is showing so the guide sits above it.
		pos.y = AdsManager.Instance.IsShowingBannerAds ? 75 : 0;
		mcAnim = mc.GetComponent<RectTransform>().DOAnchorPos(pos, 0.5f);
		mcAnim.onComplete = () => {
			bubble.GetComponent<RectTransform>().DOScale(1, 0.3f).SetEase(Ease.InOutBounce).onComplete = () => {
				isShowing = false;
				SimpleSoundManager.Instance.PlayMusic(GameDefine.SOUND_EVENT.tutorialBubble);
				callback?.Invoke();
			};
		};
	}

	public void Hide() {
		// A guide still sliding in is stopped and hidden too.
		if (!hasMCShow && !isShowing)
			return;
		hasMCShow = false;
		isShowing = false;
		mcAnim.Kill();
		DOTween.Kill(bubble.transform);
		Vector2 pos = mc.GetComponent<RectTransform>().sizeDelta;
		pos.x = -pos.x;
		pos.y = AdsManager.Instance.IsShowingBannerAds ? 75 : 0;


		talkText.gameObject.SetActive(false);
		bubble.GetComponent<RectTransform>().DOScale(0, 0.3f).onComplete = () => {
			mcAnim = mc.GetComponent<RectTransform>().DOAnchorPos(pos, 0.5f);
		};
	}
}
