/*
 * Renders one daily quest row from its config record and from the daily progress held by the local
 * statistics tracker. Unlike achievements, the target and reward come straight from config values.
 * UpdateUI picks one of three states: already claimed, target reached and claimable, or still in
 * progress. Claiming pays the reward, reports the quest to the daily quest manager, and switches
 * the row to the claimed look directly, without calling UpdateUI.
 */
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DailyQuestItemUIController : MonoBehaviour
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

	private DAILY_QUEST_CONFIGData m_data;

	/// <summary>
	/// Set by UpdateUI and paid out by ClaimReward.
	/// </summary>
	private int currentRewardAmount;

	private void Awake()
	{
		bg = base.transform.Find("bg").GetComponent<Image>();
		txtDescription = base.transform.Find("txtDescription").GetComponent<TextMeshProUGUI>();
		bgProgressBar = base.transform.Find("bgProgressBar").GetComponent<Image>();
		progressBar = base.transform.Find("progressBar").GetComponent<Image>();
		lblTargetProgress = base.transform.Find("lblTargetProgress").GetComponent<TextMeshProUGUI>();
		reward = base.transform.Find("reward").Find("AlignGroup").gameObject;
		icon = reward.transform.Find("icon").GetComponent<Image>();
		lblAmount = reward.transform.Find("lblAmount").GetComponent<TextMeshProUGUI>();
		btnClaim = base.transform.Find("btnClaim").GetComponent<Button>();
		btnClaim.enabled = false;
		btnClaim.onClick.AddListener(ClaimReward);
	}

	public void InitUI(DAILY_QUEST_CONFIGData data)
	{
		m_data = data;
		UpdateUI();
	}

	public void UpdateUI()
	{
		int levelQuest = Simple_Utility_Template.Singleton_Template<LocalStatisticsTracker>.Instance.Data.dailyQuestData.GetLevelQuest(m_data.QUEST_ACTION);
		int count = Simple_Utility_Template.Singleton_Template<LocalStatisticsTracker>.Instance.Data.dailyQuestData.GetQuestActionCount(m_data.QUEST_ACTION);
		bool isClaimed = Simple_Utility_Template.Singleton_Template<DailyQuestManager>.Instance.IsQuestHasClaimed(m_data.QUEST_ACTION);
		int target = m_data.Target;
		currentRewardAmount = m_data.Reward_amout;
		Material material = Simple_Utility_Template.Singleton_Template<SimpleResourcesManager>.Instance.GetMaterial("GrayScale");
		// The reward group is re-shown on every refresh and hidden only in the claimed branch, so
		// a row whose quest reports unclaimed again shows its reward.
		reward.gameObject.SetActive(true);
		if (isClaimed)
		{
			// Claimed quests always show a full bar, whatever the stored count is.
			count = target;
			btnClaim.GetComponentInChildren<TextMeshProUGUI>().text = "CLAIMED";
			btnClaim.enabled = false;
			btnClaim.GetComponent<Image>().material = material;
			reward.gameObject.SetActive(false);
		}
		else if (count >= target)
		{
			count = target;
			btnClaim.GetComponent<Image>().material = null;
			btnClaim.GetComponentInChildren<TextMeshProUGUI>().text = "CLAIM";
			btnClaim.enabled = true;
		}
		else
		{
			btnClaim.GetComponent<Image>().material = material;
			btnClaim.GetComponentInChildren<TextMeshProUGUI>().text = "CLAIM";
			btnClaim.enabled = false;
		}
		// en-US "N0" groups thousands with commas and drops decimals, so 12500 shows as "12,500"
		// whatever the device culture is.
		lblAmount.text = currentRewardAmount.ToString("N0", new CultureInfo("en-US"));
		txtDescription.text = string.Format(m_data.Description, target);
		lblTargetProgress.text = count + "/" + target;
		// The float cast avoids integer division: 3 of 4 gives 0.75 rather than 0.
		progressBar.fillAmount = (float)count / target;
		icon.sprite = GameDefine.GetIconSpriteByItemId(m_data.ITEM_ID);
	}

	private void ClaimReward()
	{
		// The steps below mirror UpdateUI's claimed branch, so the row looks claimed at once
		// without a full refresh.
		Material material = Simple_Utility_Template.Singleton_Template<SimpleResourcesManager>.Instance.GetMaterial("GrayScale");
		Simple_Utility_Template.Singleton_Template<GameplayManager>.Instance.GetReward(m_data.ITEM_ID, currentRewardAmount);
		Simple_Utility_Template.Singleton_Template<DailyQuestManager>.Instance.SetLevelUpQuest(m_data.QUEST_ACTION);
		btnClaim.GetComponentInChildren<TextMeshProUGUI>().text = "CLAIMED";
		btnClaim.GetComponent<Image>().material = material;
		btnClaim.enabled = false;
		reward.gameObject.SetActive(false);
	}
}
