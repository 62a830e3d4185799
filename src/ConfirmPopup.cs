/*
 * Shows a message with either a yes/no pair or a single confirm button, set up for each showing by
 * a ConfirmPopupParam. Awake looks up the child objects by name once and wires the confirm button
 * to hide the dialog. OnSetup resets the buttons, fills the title and content, and attaches the
 * yes/no handlers for this showing. The close callback from the parameter is kept in a field and
 * invoked when the hide animation begins.
 */
using System;
using I2.Loc;
using Simple_Utility_Template;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmPopup : BaseDialog
{
	private GameObject yes_no;

	private Button btn_no;

	private Button btn_yes;

	private GameObject confirm;

	private Button btn_confirm;

	private TextMeshProUGUI lblTitle;

	private TMPRichTextX lblContent;

	/// <summary>
	/// Close callback of the current showing; it is replaced on every OnSetup and may be null.
	/// </summary>
	private Action closeCB;

	private void Awake()
	{
		yes_no = base.transform.Find("yes_no").gameObject;
		btn_no = yes_no.transform.Find("btn_no").GetComponent<Button>();
		btn_yes = yes_no.transform.Find("btn_yes").GetComponent<Button>();
		confirm = base.transform.Find("confirm").gameObject;
		btn_confirm = confirm.transform.Find("btn_confirm").GetComponent<Button>();
		lblContent = base.transform.Find("lblContent").GetComponent<TMPRichTextX>();
		lblTitle = base.transform.Find("lblTitle").GetComponent<TextMeshProUGUI>();
		// This listener is added once and never removed, so in single-button mode the confirm
		// button only hides the dialog.
		btn_confirm.onClick.AddListener(delegate
		{
			Singleton_Template<DialogManager>.Instance.HideDialog(this);
		});
	}

	public override void OnSetup(DialogParam param = null)
	{
		base.OnSetup(param);
		btn_no.gameObject.SetActive(false);
		btn_yes.gameObject.SetActive(false);
		btn_confirm.gameObject.SetActive(false);
		// OnSetup runs on each showing and adds new yes/no listeners, so earlier ones are removed
		// first or a past showing's callbacks would fire as well.
		btn_no.onClick.RemoveAllListeners();
		btn_yes.onClick.RemoveAllListeners();
		// param must be a ConfirmPopupParam; any other type makes this null and the next line
		// throws.
		ConfirmPopupParam confirmPopupParam = param as ConfirmPopupParam;
		// Content is first tried as a localization key; a null or empty translation falls back to
		// showing the raw Content text.
		string translation = LocalizationManager.GetTranslation(confirmPopupParam.Content);
		if (translation != null && translation != string.Empty)
		{
			lblContent.SetText(translation);
		}
		else
		{
			lblContent.SetText(confirmPopupParam.Content);
		}
		lblTitle.text = confirmPopupParam.Title;
		if (confirmPopupParam.IsConfirmContent)
		{
			btn_no.gameObject.SetActive(true);
			btn_yes.gameObject.SetActive(true);
			// The caller's callback runs before the click sound and the hide.
			btn_yes.onClick.AddListener(delegate
			{
				if (confirmPopupParam.YesCallBack != null)
				{
					confirmPopupParam.YesCallBack();
				}
				Singleton_Template<SimpleSoundManager>.Instance.PlayMusic(GameDefine.SOUND_EVENT.click);
				Singleton_Template<DialogManager>.Instance.HideDialog(this);
			});
			btn_no.onClick.AddListener(delegate
			{
				if (confirmPopupParam.NoCallBack != null)
				{
					confirmPopupParam.NoCallBack();
				}
				Singleton_Template<SimpleSoundManager>.Instance.PlayMusic(GameDefine.SOUND_EVENT.close);
				Singleton_Template<DialogManager>.Instance.HideDialog(this);
			});
		}
		else
		{
			btn_confirm.gameObject.SetActive(true);
		}
		closeCB = confirmPopupParam.CloseCallBack;
	}

	protected override void OnBeginHideAnimation()
	{
		base.OnBeginHideAnimation();
		if (closeCB != null)
		{
			closeCB();
		}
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
