/*
 * Shows loading progress as a filled bar, a percentage label and a dot that slides along the bar.
 * OnSetup sets the starting fill from LoadingViewparam; Settingprogess moves to an absolute value,
 * while SettingLoadingSceneProgress adds to currentProgress. Both kill the previous tweens before
 * starting new half-second fill and dot tweens, so only the latest target animates.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LoadingView : BaseView
{
	private TextMeshProUGUI textLoading;
	private TextMeshProUGUI lblPercent;
	private Image progressBar;
	private RectTransform progressBarDot;
    private float currentProgress = 0.0f;

	private Tweener actionFill;
	private Tweener actionMove;
	private LoadingViewparam param;

	private void Awake()
	{
		Transform loading = transform.Find("loading");
		progressBar = loading.Find("progress_bar").GetComponent<Image>();
		progressBarDot = progressBar.transform.Find("progressBarDot").GetComponent<RectTransform>();
		textLoading = loading.Find("txtLoading").GetComponent<TextMeshProUGUI>();
		lblPercent = loading.Find("lblPercent").GetComponent<TextMeshProUGUI>();
		progressBar.fillAmount = 0.0f;
		lblPercent.text = "0%";
	}

	public override void OnSetup(ViewParam param = null)
	{
		base.OnSetup(null);
		// A param of another type makes this cast throw; a null param throws on the next line.
		this.param = (LoadingViewparam) param;
		progressBar.fillAmount = this.param.InitProgress;
		lblPercent.text = this.param.InitProgress * 100 + "%";
	}

	public void Settingprogess(float value, Action animDone = null)
	{
		// The label is the raw float times 100, e.g. 0.5 gives "50%"; fractions can print with
		// decimals.
		lblPercent.text = value * 100 + "%";
		currentProgress = value;
		if (actionFill != null)
			actionFill.Kill();
		actionFill = progressBar.DOFillAmount(value, .5f);
		var dotPos = progressBarDot.anchoredPosition;
		// The dot's x is progress times bar width, e.g. 0.25 on a 400-wide bar gives 100.
		dotPos.x = (currentProgress) * progressBar.GetComponent<RectTransform>().sizeDelta.x;
		if (actionMove != null)
			actionMove.Kill();
        // animDone runs only if this dot tween completes; a later call kills the tween without
        // completing it, so its callback is skipped.
        actionMove = progressBarDot.DOAnchorPos(dotPos, .5f).OnComplete(() =>
        {
            if (animDone != null)
                animDone();
		});
	}

	public void SettingLoadingSceneProgress(float value)
	{
		// Adds a tenth of value, e.g. 0.5 raises progress by 0.05; the fill tween below follows it.
		currentProgress += value * .1f;
		progressBar.fillAmount = currentProgress ;
		lblPercent.text = currentProgress  * 100 + "%";
		if (actionFill != null)
			actionFill.Kill();
		actionFill = progressBar.DOFillAmount(currentProgress,.5f) ;
		var dotPos = progressBarDot.anchoredPosition;
		dotPos.x = (currentProgress ) * progressBar.GetComponent<RectTransform>().sizeDelta.x;
		if (actionMove != null)
			actionMove.Kill();
		actionMove = progressBarDot.DOAnchorPos(dotPos, .5f);
	}
    
}
