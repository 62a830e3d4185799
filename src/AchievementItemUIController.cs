/*
 * Shows one achievement row. It reads the player's level and action count for the row's
 * achievement action, then evaluates the configured target and reward-amount expressions with that
 * level bound to LVL. It draws the progress bar, the reward and the claim button from the results.
 * Awake caches the child widgets, and InitUI must run before UpdateUI can use m_data. Claiming
 * pays the reward, advances the achievement level, and redraws the row so the next level's target
 * is shown.
 */
using CalcEngine;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AchievementItemUIController : MonoBehaviour
{
	private Image bg;

	private TextMeshProUGUI txtDescription;

	private Image bgProgressBar;

	private Image progressBar;

	private TextMeshProUGUI lblTargetProgress;

	private GameObject reward;

	private Image icon;

	private TextMeshProUGUI lblAmount;

	private Button btnClaim;

	private ACHIEVEMENT_CONFIGData m_data;

	/// <summary>
	/// Reward amount from the latest UpdateUI evaluation; ClaimReward pays exactly this value, so
	/// it matches the amount the label showed.
	/// </summary>
	private int currentRewardCount;

	private void Awake()
	{
		// Children are looked up by fixed names, so a renamed child makes Find return null and the
		// GetComponent call throws.
		bg = base.transform.Find("bg").GetComponent<Image>();
		txtDescription = base.transform.Find("txtDescription").GetComponent<TextMeshProUGUI>();
		bgProgressBar = base.transform.Find("bgProgressBar").GetComponent<Image>();
		progressBar = base.transform.Find("progressBar").GetComponent<Image>();
		lblTargetProgress = base.transform.Find("lblTargetProgress").GetComponent<TextMeshProUGUI>();
		reward = base.transform.Find("reward").Find("AlignGroup").gameObject;
		icon = reward.transform.Find("icon").GetComponent<Image>();
		lblAmount = reward.transform.Find("lblAmount").GetComponent<TextMeshProUGUI>();
		btnClaim = base.transform.Find("btnClaim").GetComponent<Button>();
		btnClaim.onClick.AddListener(ClaimReward);
		// Stays disabled until UpdateUI sees the target reached.
		btnClaim.enabled = false;
	}

	public void InitUI(ACHIEVEMENT_CONFIGData data)
	{
		m_data = data;
		UpdateUI();
	}

	public void UpdateUI()
	{
		int achivementLevel = Simple_Utility_Template.Singleton_Template<AchievementActionManager>.Instance.GetAchivementLevel(m_data.ACHIEVEMENT_ACTION);
		CalcEngine.CalcEngine calcEngine = new CalcEngine.CalcEngine();
		// Target and reward are formulas in the config; for example, a target of "10*LVL" at level
		// 3 evaluates to 30.
		calcEngine.Variables["LVL"] = achivementLevel;
		int count = Simple_Utility_Template.Singleton_Template<AchievementActionManager>.Instance.GetAchivementActionCount(m_data.ACHIEVEMENT_ACTION);
		// The result goes through ToString and int.Parse, so each expression must evaluate to a
		// whole number or Parse throws.
		int target = int.Parse(calcEngine.Evaluate(m_data.Target).ToString());
		currentRewardCount = int.Parse(calcEngine.Evaluate(m_data.Reward_amout).ToString());
		if (count >= target)
		{
			// Clamps the shown progress, so a count of 45 against a target of 30 displays 30/30
			// and a full bar.
			count = target;
			btnClaim.enabled = true;
			// A null material restores the button's normal look, while the GrayScale material
			// marks it unavailable.
			btnClaim.GetComponent<Image>().material = null;
		}
		else
		{
			btnClaim.enabled = false;
			Material material = Simple_Utility_Template.Singleton_Template<SimpleResourcesManager>.Instance.GetMaterial("GrayScale");
			btnClaim.GetComponent<Image>().material = material;
		}
		lblAmount.text = currentRewardCount.ToString();
		// Description is a format string whose {0} receives the evaluated target.
		txtDescription.text = string.Format(m_data.Description, target);
		lblTargetProgress.text = count + "/" + target;
		progressBar.fillAmount = (float)count / target;
		icon.sprite = GameDefine.GetIconSpriteByItemId(m_data.ITEM_ID);
	}

	private void ClaimReward()
	{
		Simple_Utility_Template.Singleton_Template<GameplayManager>.Instance.GetReward(m_data.ITEM_ID, currentRewardCount);
		Simple_Utility_Template.Singleton_Template<AchievementActionManager>.Instance.SetLevelUpAchievement(m_data.ACHIEVEMENT_ACTION);
		// Redrawing after the level-up re-evaluates both formulas with the new LVL.
		UpdateUI();
	}
}
