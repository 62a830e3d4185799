/*
 * Profile and settings dialog that shows the player's level and experience bar, income figures,
 * bought product and discount bonus levels, VIP frame and leaderboard rank. It also holds BGM and
 * sound toggles, a restore-purchase button and a Facebook connect area. Awake resolves child
 * objects by fixed paths and wires every button once. OnSetup refills all values on each showing
 * from DataAPIManager, ConfigManager, GameplayManager and LocalStatisticsTracker, hiding the rank
 * markers before UpdateLocalMainUserProfile reveals one. The Facebook login runs as a chain of
 * callbacks under a loading dialog and ends in UpdateMainUserProfile with the fetched leaderboard
 * data.
 */
using Simple_Utility_Template;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Facebook.Unity;
using Services.LeaderBoard;

public class GardenProfileDialog : BaseDialog
{
	[SerializeField]
	private TextMeshProUGUI levelText;

	[SerializeField]
	private TextMeshProUGUI expText;

	[SerializeField]
	private TextMeshProUGUI sunPerSecondText;

	[SerializeField]
	private TextMeshProUGUI sunTotalText;

	[SerializeField]
	private TextMeshProUGUI bonusProductText;

	[SerializeField]
	private TextMeshProUGUI bonusDiscountText;

	[SerializeField]
	private TextMeshProUGUI bgmText;

	[SerializeField]
	private TextMeshProUGUI soundText;

	[SerializeField]
	private Text nameText;

	[SerializeField]
	private Image levelProcess;

	[SerializeField]
	private Image avatar;

	[SerializeField]
	private Image frameGold;

	[SerializeField]
	private Image frameNormal;

	[SerializeField]
	private Image iconProduct;

	[SerializeField]
	private Image iconDiscount;

	[SerializeField]
	private Sprite onButtonSprite;

	[SerializeField]
	private Sprite offButtonSprite;

	private Transform rank1;

	private Transform rank2;

	private Transform rank3;

	private Transform rankOther;

	private Transform facebookLoginArea;

	/// <summary>
	/// level, exp and maxExp are read in OnSetup; process holds exp / maxExp for the bar fill.
	/// </summary>
	private int level;

	private int exp;

	private int maxExp;

	private string namePlayer;

	private string sunPerSecond;

	private string sunTotal;

	/// <summary>
	/// Label values for the bonus rows; OnSetup sets them to the level of the last bought row, or
	/// "0" when none is bought.
	/// </summary>
	public string bonusProduct;

	public string bonusDiscount = "0";

	private float process;

	private Sprite img;

	private Transform upgrade;

	private Transform product;

	private Transform discount;

	private Transform audios;

	private Transform bGM;

	private Transform sound;

	/// <summary>
	/// Number of bought bonus rows of each kind in the current OnSetup pass; zero selects the lock
	/// sprite.
	/// </summary>
	private int productCount;

	private int discountCount;

	private Button bgmButton;

	private Button soundButton;

	private Button btnRestorePurchase;

	private void Awake()
	{
		// Paths are fixed child names, so a renamed object makes Find return null and the next
		// access throw. The avatar, frame, icon and audio text references set in the Inspector are
		// replaced here by these lookups.
		Transform profile = transform.Find("profile");
		Transform rank = profile.Find("rank");
		rank1 = rank.Find("rank_1");
		rank2 = rank.Find("rank_2");
		rank3 = rank.Find("rank_3");
		rankOther = rank.Find("rank_others");
		Transform avatarGroup = profile.Find("avatar");
		avatar = avatarGroup.Find("icon_avatar").GetComponent<Image>();
		frameGold = avatarGroup.Find("frame_gold").GetComponent<Image>();
		frameNormal = avatarGroup.Find("frame_normal").GetComponent<Image>();
		facebookLoginArea = transform.Find("facebook_connect");
		facebookLoginArea.Find("btn_connect").GetComponent<Button>().onClick.AddListener(HandleLoginFacebook);
		btnRestorePurchase = transform.Find("btn_restore_purchase").GetComponent<Button>();
		Button btnCancel = transform.Find("btn_cancel").GetComponent<Button>();
		btnCancel.onClick.AddListener(delegate
		{
			Singleton_Template<DialogManager>.Instance.HideDialog(this);
		});
		upgrade = transform.Find("upgrades");
		product = upgrade.Find("slot_product (1)");
		discount = upgrade.Find("slot_discount (1)");
		iconProduct = product.Find("icon").GetComponent<Image>();
		iconDiscount = discount.Find("icon").GetComponent<Image>();
		audios = transform.Find("audios");
		bGM = audios.Find("BGM");
		sound = audios.Find("SOUNDS");
		bgmButton = bGM.Find("Button").GetComponent<Button>();
		soundButton = sound.Find("Button").GetComponent<Button>();
		bgmText = bgmButton.GetComponentInChildren<TextMeshProUGUI>();
		soundText = soundButton.GetComponentInChildren<TextMeshProUGUI>();
		bgmButton.onClick.AddListener(delegate
		{
			ClickBGMButton();
		});
		soundButton.onClick.AddListener(delegate
		{
			ClickSoundButton();
		});
		btnRestorePurchase.onClick.AddListener(delegate
		{
			// The restore goes through the purchase call with the product id "restore".
			SIS.IAPManager.PurchaseProduct("restore");
		});
	}

	private void HandleLoginFacebook()
	{
		// The loading dialog is hidden by the failure branches and by the final profile update.
		Singleton_Template<DialogManager>.Instance.ShowDialog(DialogIndex.uiLoading, new LoadingPopupParam(false, 15f));
		Singleton_Template<AltalixLeaderBoardServices>.Instance.Authenticate(delegate(bool isSuccess)
		{
			if (isSuccess)
			{
				// On success the player's leaderboard entry is loaded by the stored user id; the
				// Facebook area is hidden only when that entry is not null.
				Singleton_Template<AltalixLeaderBoardServices>.Instance.LoadLocalUserProfile(GameDefine.leaderBoardID, DataAPIManager.instance.GetUserID(), delegate(LeaderBoardUserData userData)
				{
					if (userData != null)
					{
						facebookLoginArea.gameObject.SetActive(false);
						FB.API("me?fields=name", HttpMethod.GET, delegate(IGraphResult result)
						{
							// A failed request or one without a name hides the loading dialog and
							// changes nothing.
							object nameValue = null;
							if (result.ResultDictionary == null || !result.ResultDictionary.TryGetValue("name", out nameValue))
							{
								Singleton_Template<DialogManager>.Instance.HideDialog(DialogIndex.uiLoading);
								return;
							}
							string userName = nameValue.ToString();
							// The name and the current token's user id are saved locally before
							// the leaderboard name is updated.
							DataAPIManager.instance.SaveName(userName);
							DataAPIManager.instance.SaveFadeID(AccessToken.CurrentAccessToken.UserId);
							Singleton_Template<AltalixLeaderBoardServices>.Instance.UpdateName(GameDefine.leaderBoardID, DataAPIManager.instance.GetUserID(), userName, delegate(bool ok)
							{
								// vip is 1 for VIP users, else 0; for example user id 123 and a
								// VIP player give {"fbID":"123","vip":1}.
								int vip = ((!Singleton_Template<LocalStatisticsTracker>.Instance.Data.playerData.isVipUser) ?
                                                                                                          0 : 1);
                                // fbID goes in as a JSON string, so a long id keeps every digit.
                                string json = "{\"fbID\":\"" + AccessToken.CurrentAccessToken.UserId + "\",\"vip\":" + vip + "}";
                                // This runs once UpdateName answers, whatever ok holds, and the
                                // final step likewise ignores ok2: the name and id are written
                                // into userData and then drawn.
                                Singleton_Template<AltalixLeaderBoardServices>.Instance.UpdateProfile(GameDefine.leaderBoardID, DataAPIManager.instance.GetUserID(), json, delegate(bool ok2)
                                {
                                    Singleton_Template<DialogManager>.Instance.HideDialog(DialogIndex.uiLoading);
                                    userData.PlayerName = userName;
                                    userData.PlayerId = DataAPIManager.instance.GetUserID();
                                    UpdateMainUserProfile(userData);
                                });
                            });
                        });
                    }
                });
            }
            else
            {
                // Authentication failed: the loading dialog is hidden and a confirm popup opens
                // with an empty string and the key str_cancel_login_facebook.
                Singleton_Template<DialogManager>.Instance.HideDialog(DialogIndex.uiLoading);
                Singleton_Template<DialogManager>.Instance.ShowDialog(DialogIndex.uiConfirm, new ConfirmPopupParam(string.Empty, "str_cancel_login_facebook"));
            }
        });
	}

	public override void OnSetup(DialogParam param = null)
	{
		// base.OnSetup gets no param here. The bonus labels start at level 0 and are rewritten
		// near the end of this method.
		base.OnSetup();
		bonusProductText.text = "PRODUCT - LVL." + 0;
		bonusDiscountText.text = "DISCOUNT - LVL." + 0;
		level = DataAPIManager.instance.GetLevel();
		exp = DataAPIManager.instance.GetExp();
		maxExp = (int)Singleton_Template<ConfigManager>.Instance.LevelConfig.GetValueByLevel(level).Maxexp;
		// Float division: exp 30 of maxExp 120 gives a 0.25 fill; a maxExp of 0 yields Infinity or
		// NaN instead of an exception.
		process = (float)exp / maxExp;
		SetButtonMusic();
		namePlayer = DataAPIManager.instance.GetName();
		// Income values arrive as strings and are passed through MathScript.FormatNumbers below.
		sunPerSecond = Singleton_Template<GameplayManager>.Instance.moneyPerSec;
		sunTotal = GameplayView.instance.maxMoney;
		productCount = 0;
		discountCount = 0;
		// Each config row has a kind (UPDATEID 0 is product, 1 is discount, other ids are skipped)
		// and a level. Every bought row overwrites the icon and label, so the last bought row in
		// array order wins. Sprite names count from zero: a bought level 3 product shows
		// "product_2" and the label 3.
		for (int i = 0; i < Singleton_Template<ConfigManager>.Instance.BonusConfig.dataArray.Length; i++)
		{
			BONUS_CONFIGData bonusConfigData = Singleton_Template<ConfigManager>.Instance.BonusConfig.dataArray[i];
			switch (bonusConfigData.UPDATEID)
			{
			case 0u:
				if (DataAPIManager.instance.GetBonusData((int)bonusConfigData.UPDATEID, bonusConfigData.Level).isBought)
				{
					img = Singleton_Template<SimpleResourcesManager>.Instance.GetSprite("product_" + (bonusConfigData.Level - 1));
					bonusProduct = bonusConfigData.Level.ToString();
					iconProduct.sprite = img;
					productCount++;
				}
				break;
			case 1u:
				if (DataAPIManager.instance.GetBonusData((int)bonusConfigData.UPDATEID, bonusConfigData.Level).isBought)
				{
					img = Singleton_Template<SimpleResourcesManager>.Instance.GetSprite("discount_" + (bonusConfigData.Level - 1));
					bonusDiscount = bonusConfigData.Level.ToString();
					iconDiscount.sprite = img;
					discountCount++;
				}
				break;
			}
		}
		// With nothing bought the lock sprite is shown and the label reads level 0.
		if (productCount == 0)
		{
			img = Singleton_Template<SimpleResourcesManager>.Instance.GetSprite("product_lock");
			iconProduct.sprite = img;
			bonusProduct = "0";
		}
		if (discountCount == 0)
		{
			img = Singleton_Template<SimpleResourcesManager>.Instance.GetSprite("discount_lock");
			iconDiscount.sprite = img;
			bonusDiscount = "0";
		}
		levelText.text = level.ToString();
		expText.text = exp + "/" + maxExp;
		levelProcess.fillAmount = process;
		nameText.text = namePlayer;
		sunPerSecondText.text = MathScript.instance.FormatNumbers(sunPerSecond);
		sunTotalText.text = MathScript.instance.FormatNumbers(sunTotal);
		bonusProductText.text = "PRODUCT - LVL." + bonusProduct;
		bonusDiscountText.text = "DISCOUNT - LVL." + bonusDiscount;
		// Exactly one of the gold and normal frames is active, following the VIP flag.
		frameGold.gameObject.SetActive(Singleton_Template<LocalStatisticsTracker>.Instance.Data.playerData.isVipUser == true);
		frameNormal.gameObject.SetActive(!Singleton_Template<LocalStatisticsTracker>.Instance.Data.playerData.isVipUser);
		// All rank markers and their parent are hidden so no marker from an earlier showing
		// remains; UpdateLocalMainUserProfile then shows one if the leaderboard feature is
		// available.
		rank1.gameObject.SetActive(false);
		rank2.gameObject.SetActive(false);
		rank3.gameObject.SetActive(false);
		rankOther.gameObject.SetActive(false);
		rankOther.transform.parent.gameObject.SetActive(false);
		UpdateLocalMainUserProfile();
		// Shows the login area while not authenticated, as OnEndShowAnimation does.
		facebookLoginArea.gameObject.SetActive(!Singleton_Template<AltalixLeaderBoardServices>.Instance.ISAuthenticated());
	}

	private void UpdateLocalMainUserProfile()
	{
		// Only with the leaderboard feature are a marker and the parent shown. Ranks 1 to 3 have
		// their own objects, and any other value, 0 included, is written as a number into
		// rank_others, whose text is searched among inactive children too.
		if (Singleton_Template<FeatureUnlockManager>.Instance.IsFeatureAvailable(GameDefine.FEATURE_ID.LEADERBOARD))
		{
			int rank = DataAPIManager.instance.GetRank();
			switch (rank)
			{
			default:
				rankOther.gameObject.SetActive(true);
				rankOther.GetComponentInChildren<TextMeshProUGUI>(true).text = rank.ToString();
				break;
			case 1:
				rank1.gameObject.SetActive(true);
				break;
			case 2:
				rank2.gameObject.SetActive(true);
				break;
			case 3:
				rank3.gameObject.SetActive(true);
				break;
			}
			rankOther.transform.parent.gameObject.SetActive(true);
		}
		// The avatar is fetched only when authenticated and the saved id is not "-1". The request
		// uses the current access token's id, and the existing sprite stays if no texture comes
		// back.
		if (Singleton_Template<AltalixLeaderBoardServices>.Instance.ISAuthenticated())
		{
			string fadeID = DataAPIManager.instance.GetFadeID();
			if (fadeID != "-1")
			{
				FBHelper.GetFBProfiePicWithID(AccessToken.CurrentAccessToken.UserId, delegate(Texture2D texture)
				{
					if (texture != null)
					{
						// The sprite covers the whole texture with a centred pivot.
						Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
						avatar.sprite = sprite;
					}
				});
			}
		}
	}

	/// <summary>
	/// Called at the end of the Facebook login chain; null data shows "Unranked" with its parent.
	/// Otherwise the name, the avatar if present and the rank marker come from the data, with the
	/// rank following the same 1 to 3 or other rule as UpdateLocalMainUserProfile.
	/// </summary>
	private void UpdateMainUserProfile(LeaderBoardUserData data)
	{
		if (data == null)
		{
			rankOther.transform.parent.gameObject.SetActive(true);
			rankOther.gameObject.SetActive(true);
			rankOther.GetComponentInChildren<TextMeshProUGUI>().text = "Unranked";
			return;
		}
		nameText.text = data.PlayerName;
		if (data.Avatar != null)
		{
			Sprite sprite = Sprite.Create(data.Avatar, new Rect(0f, 0f, data.Avatar.width, data.Avatar.height), new Vector2(0.5f, 0.5f));
			avatar.sprite = sprite;
		}
		if (Singleton_Template<FeatureUnlockManager>.Instance.IsFeatureAvailable(GameDefine.FEATURE_ID.LEADERBOARD))
		{
			switch (data.PlayerRank)
			{
			default:
				rankOther.gameObject.SetActive(true);
				rankOther.GetComponentInChildren<TextMeshProUGUI>().text = data.PlayerRank.ToString();
				break;
			case 1:
				rank1.gameObject.SetActive(true);
				break;
			case 2:
				rank2.gameObject.SetActive(true);
				break;
			case 3:
				rank3.gameObject.SetActive(true);
				break;
			}
		}
	}

	private void SetButtonMusic()
	{
		// Copies GameplayManager's isBGM and isSound onto the labels and sprites without changing
		// either flag.
		if (Singleton_Template<GameplayManager>.Instance.isBGM)
		{
			bgmText.text = "ON";
			bgmButton.GetComponent<Image>().sprite = onButtonSprite;
		}
		else
		{
			bgmText.text = "OFF";
			bgmButton.GetComponent<Image>().sprite = offButtonSprite;
		}
		if (Singleton_Template<GameplayManager>.Instance.isSound)
		{
			soundText.text = "ON";
			soundButton.GetComponent<Image>().sprite = onButtonSprite;
		}
		else
		{
			soundText.text = "OFF";
			soundButton.GetComponent<Image>().sprite = offButtonSprite;
		}
	}

	private void ClickBGMButton()
	{
		// The flag is flipped and saved, and the label and sprite are updated, before
		// SwitchOnOffBGMusic is called.
		if (Singleton_Template<GameplayManager>.Instance.isBGM)
		{
			Singleton_Template<GameplayManager>.Instance.isBGM = false;
			DataAPIManager.instance.SaveBGM(Singleton_Template<GameplayManager>.Instance.isBGM);
			bgmText.text = "OFF";
			bgmButton.GetComponent<Image>().sprite = offButtonSprite;
		}
		else
		{
			Singleton_Template<GameplayManager>.Instance.isBGM = true;
			DataAPIManager.instance.SaveBGM(Singleton_Template<GameplayManager>.Instance.isBGM);
			bgmText.text = "ON";
			bgmButton.GetComponent<Image>().sprite = onButtonSprite;
		}
		Singleton_Template<SimpleSoundManager>.Instance.SwitchOnOffBGMusic();
	}

	private void ClickSoundButton()
	{
		// Same order as ClickBGMButton, applied to the sound-effects flag and ending in
		// SwitchOnOffSFX.
		if (Singleton_Template<GameplayManager>.Instance.isSound)
		{
			Singleton_Template<GameplayManager>.Instance.isSound = false;
			DataAPIManager.instance.SaveSound(Singleton_Template<GameplayManager>.Instance.isSound);
			soundText.text = "OFF";
			soundButton.GetComponent<Image>().sprite = offButtonSprite;
		}
		else
		{
			Singleton_Template<GameplayManager>.Instance.isSound = true;
			DataAPIManager.instance.SaveSound(Singleton_Template<GameplayManager>.Instance.isSound);
			soundText.text = "ON";
			soundButton.GetComponent<Image>().sprite = onButtonSprite;
		}
		Singleton_Template<SimpleSoundManager>.Instance.SwitchOnOffSFX();
	}

	protected override void OnBeginShowAnimation()
	{
		base.OnBeginShowAnimation();
	}

	protected override void OnEndShowAnimation()
	{
		base.OnEndShowAnimation();
		// The connect area is shown or hidden again by the authentication state at the moment the
		// show animation ends.
		facebookLoginArea.gameObject.SetActive(!Singleton_Template<AltalixLeaderBoardServices>.Instance.ISAuthenticated());
	}

	protected override void OnBeginHideAnimation()
	{
		base.OnBeginHideAnimation();
	}

	protected override void OnEndHideAnimation()
	{
		base.OnEndHideAnimation();
	}
}
