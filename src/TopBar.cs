/*
 * Drives the top HUD bar: level and experience, shovel and diamond counts, and the leaderboard
 * rank. Awake caches the children, wires the buttons, and parks the bar above its resting place.
 * OnShow slides the bar in, refreshes the counters as the slide starts, checks the leaderboard
 * feature and starts rank polling. Other code reaches the bar through the static instance and
 * calls the Update methods after values change. UpdateExp also performs the level-up itself: it
 * saves the new level, resets experience and opens the level-up dialog.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using GameDataAPI;
using Services;
using Services.LeaderBoard;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TopBar : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so the most recently awakened bar is the one reachable here.
	/// </summary>
	public static TopBar instance;

	public RectTransform topBar;

	public TextMeshProUGUI expText;

	public TextMeshProUGUI levelText;

	public TextMeshProUGUI numShovelText;

	public TextMeshProUGUI numDiamonText;

	public Image expProcessImg;

	public Transform starImg;

	public Transform diamondIcon;

	public Transform shovelIcon;

	public Transform barGem;

	public Transform barShovel;

	public Transform barLeaderBoard;

	private Button btnAddGem;

	private Button btnAddShovel;

	private Button btnLeaderBoard;

	private TextMeshProUGUI txtUserRank;

	private ParticleSystem gainExpParticle;

	/// <summary>
	/// Kept as a number string for MathScript.FormatNumbers.
	/// </summary>
	private string numShovel;

	private int level;

	private int maxExp;

	private float expProcess;

	private int exp;

	private long diamon;

	private bool hasInitSound;

	private void Awake()
	{
		instance = this;
		Transform barName = transform.Find("barName");
		barGem = transform.Find("barGem");
		barShovel = transform.Find("barShovel");
		barLeaderBoard = transform.Find("barLeaderboard");
		starImg = barName.Find("imgStar");
		diamondIcon = barGem.Find("iconGem");
		shovelIcon = barShovel.Find("iconShovel");
		btnAddGem = barGem.GetComponentInChildren<Button>();
		btnAddShovel = barShovel.GetComponentInChildren<Button>();
		btnLeaderBoard = barLeaderBoard.Find("btnLeaderBoard").GetComponent<Button>();
		txtUserRank = barLeaderBoard.Find("lblNum").GetComponent<TextMeshProUGUI>();
		gainExpParticle = starImg.Find("gainExpParticle").GetComponent<ParticleSystem>();
		topBar = GetComponent<RectTransform>();
		numDiamonText = barGem.Find("lblNum").GetComponent<TextMeshProUGUI>();
		numShovelText = barShovel.Find("lblNum").GetComponent<TextMeshProUGUI>();
		if (topBar != null)
		{
			// Starts offset upward by its own height; OnShow tweens y back to 0.
			topBar.anchoredPosition = new Vector2(0f, topBar.sizeDelta.y);
		}
		btnAddGem.onClick.AddListener(delegate
		{
			Simple_Utility_Template.Singleton_Template<DialogManager>.Instance.ShowDialog(DialogIndex.uiShop_Gem, null, false, null);
		});
		btnAddShovel.onClick.AddListener(delegate
		{
			Simple_Utility_Template.Singleton_Template<DialogManager>.Instance.ShowDialog(DialogIndex.uiShop_Shovel, null, false, null);
			// While the tutorial is unfinished, opening the shovel shop also advances the tutorial
			// by one step.
			if (!Simple_Utility_Template.Singleton_Template<TutorialManager>.Instance.HasDoneTutorial())
			{
				Simple_Utility_Template.Singleton_Template<TutorialManager>.Instance.DoNextStep();
			}
		});
		// Stays hidden until ShowRankButton finds the leaderboard feature unlocked.
		barLeaderBoard.gameObject.SetActive(false);
		btnLeaderBoard.onClick.AddListener(delegate
		{
			Simple_Utility_Template.Singleton_Template<DialogManager>.Instance.ShowDialog(DialogIndex.uiLeaderBoard, null, false, null);
		});
		starImg.GetComponent<Button>().onClick.AddListener(PlayerProfile);
	}

	private void Start()
	{
	}

	public void OnShow()
	{
		// Counters refresh when the slide begins, so the bar already shows current values as it
		// comes into view.
		topBar.DOAnchorPosY(0f, 0.5f).OnStart(delegate
		{
			UpdateLevel();
			UpdateShovel();
			UpdateDiamon();
		});
		// UI sound setup runs on the first OnShow only.
		if (!hasInitSound)
		{
			hasInitSound = true;
			Simple_Utility_Template.Singleton_Template<SimpleSoundManager>.Instance.InitDefaultSoundForUI(GetComponent<RectTransform>());
		}
		if (Simple_Utility_Template.Singleton_Template<FeatureUnlockManager>.Instance.IsFeatureAvailable(GameDefine.FEATURE_ID.LEADERBOARD))
		{
			ShowRankButton();
		}
		StartCoroutine(WatchUserRank());
	}

	public void OnHide()
	{
		topBar.DOAnchorPosY(62f, 0.5f);
	}

	public void UpdateLevel()
	{
		level = DataAPIManager.instance.GetLevel();
		// Max experience for the current level comes from the level config.
		maxExp = (int)Simple_Utility_Template.Singleton_Template<ConfigManager>.Instance.LevelConfig.GetValueByLevel(level).Maxexp;
		UpdateLevelText();
		UpdateExp();
	}

	public void UpdateShovel()
	{
		numShovel = DataAPIManager.instance.GetShovel();
		numShovelText.text = MathScript.instance.FormatNumbers(numShovel);
	}

	public void UpdateDiamon()
	{
		diamon = DataAPIManager.instance.GetDiamon();
		numDiamonText.text = diamon.ToString();
	}

	public void UpdateExp()
	{
		gainExpParticle.gameObject.SetActive(true);
		// Only levels below the length of the level config array are processed; at or past it, the
		// experience display is left unchanged and no level-up happens.
		if (level < Simple_Utility_Template.Singleton_Template<ConfigManager>.Instance.LevelConfig.dataArray.Length)
		{
			exp = DataAPIManager.instance.GetExp();
			// Below the cap, exp 45 of 100 shows "45/100" and tweens the fill to 0.45.
			if (exp < maxExp)
			{
				expText.text = exp + "/" + maxExp;
				expProcess = (float)exp / maxExp;
				expProcessImg.DOFillAmount(expProcess, 0.4f);
				return;
			}
			// At or over the cap the level rises by one, and exp resets to 0 rather than carrying
			// the excess over.
			level++;
			LevelUpDialogParam param = new LevelUpDialogParam(Simple_Utility_Template.Singleton_Template<ConfigManager>.Instance.LevelConfig.GetValueByLevel(level));
			DataAPIManager.instance.ForceSave();
			Simple_Utility_Template.Singleton_Template<DialogManager>.Instance.ShowDialog(DialogIndex.uiLevel_Up, param, false, null);
			DataAPIManager.instance.SaveLevel(level);
			exp = 0;
			DataAPIManager.instance.SaveExp(exp);
			maxExp = (int)Simple_Utility_Template.Singleton_Template<ConfigManager>.Instance.LevelConfig.GetValueByLevel(level).Maxexp;
			UpdateLevelText();
			expText.text = exp + "/" + maxExp;
			// A zero duration empties the bar instantly.
			expProcessImg.DOFillAmount(0f, 0f);
		}
	}

	public void UpdateRank(int rank)
	{
		txtUserRank.text = rank.ToString();
		DataAPIManager.instance.SaveRank(rank);
	}

	private void UpdateLevelText()
	{
		levelText.text = level.ToString();
	}

	public void ShopShovel()
	{
		Simple_Utility_Template.Singleton_Template<DialogManager>.Instance.ShowDialog(DialogIndex.uiShop_Shovel, null, false, null);
	}

	public void PlayerProfile()
	{
		// The profile opens only when neither the level-up dialog nor the uiNew dialog is visible,
		// so a star tap doesn't open it over them.
		if (!Simple_Utility_Template.Singleton_Template<DialogManager>.Instance.IsDialogVisible(DialogIndex.uiLevel_Up) && !Simple_Utility_Template.Singleton_Template<DialogManager>.Instance.IsDialogVisible(DialogIndex.uiNew))
		{
			Simple_Utility_Template.Singleton_Template<DialogManager>.Instance.ShowDialog(DialogIndex.uiGarden_Profile, null, false, null);
		}
	}

	internal void DoGuideOpenExchange()
	{
		// Locks every button under this bar, then re-enables only the add-shovel button and
		// focuses the tutorial on it.
		Simple_Utility_Template.Singleton_Template<TutorialManager>.Instance.SetLockButtonsOfUI(base.transform, true);
		btnAddShovel.enabled = true;
		Simple_Utility_Template.Singleton_Template<TutorialManager>.Instance.FocusUI(btnAddShovel.GetComponent<RectTransform>(), true);
	}

	internal void ShowRankButton()
	{
		// The feature is re-checked here, and the score is submitted to fetch the player's rank.
		barLeaderBoard.gameObject.SetActive(Simple_Utility_Template.Singleton_Template<FeatureUnlockManager>.Instance.IsFeatureAvailable(GameDefine.FEATURE_ID.LEADERBOARD));
		SubmitScore();
	}

	internal IEnumerator WatchUserRank()
	{
		// Waits the configured number of seconds, submits the score, then starts a fresh copy of
		// itself, so polling repeats while the object stays active.
		int waitTime = Simple_Utility_Template.Singleton_Template<ConfigManager>.Instance.GameProperties.GetValueOfProperties(GameDefine.GameProperty.LeaderBoardRefeshFrequency);
		yield return new WaitForSeconds(waitTime);
		SubmitScore();
		StartCoroutine(WatchUserRank());
	}

	private void SubmitScore()
	{
		string userID = DataAPIManager.instance.GetUserID();
		string name = DataAPIManager.instance.GetName();
		// The submitted score is GameplayView's max money string.
		string maxMoney = GameplayView.instance.maxMoney;
		Simple_Utility_Template.Singleton_Template<AltalixLeaderBoardServices>.Instance.SubmitScore(GameDefine.leaderBoardID, userID, maxMoney, name, delegate(bool isSubmitSuccess, LeaderBoardUserData data)
		{
			// On success the rank is shown and saved through UpdateRank; on failure "Unranked" is
			// shown and the saved rank is left unchanged.
			if (isSubmitSuccess)
			{
				UpdateRank(data.PlayerRank);
			}
			else
			{
				txtUserRank.text = "Unranked";
			}
		});
	}
}
