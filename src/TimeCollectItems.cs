/*
 * Sells a fixed span of income for diamonds. The sun amount is the current money-per-second
 * multiplied by the configured Time, and both are kept as big-number strings handled by
 * MathScript. Setup must run before any purchase because it sets both the sun amount and the
 * price. BuySun charges diamonds if the player has enough, then refreshes the top bar and the
 * money display, raises OnBuyTimeSunHandle, and plays a flying-icon animation. Otherwise it offers
 * the gem shop.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TimeCollectItems : MonoBehaviour
{
	public delegate void BuyTimeSunHandle();

	[SerializeField]
	private TextMeshProUGUI sunText;

	[SerializeField]
	private TextMeshProUGUI diamonText;

	[SerializeField]
	private int id;

	[SerializeField]
	private Button buyButton;

	/// <summary>
	/// Held as strings because MathScript does its arithmetic on number strings.
	/// </summary>
	private string sunPerSecond;

	private string sun;

	public long diamonPrice;

	public long time;

	private TimeCollectingConfigData data;

	private AutoAlignTextIconGroup sunTextAlignGroup;

	private Transform num;

	public event BuyTimeSunHandle OnBuyTimeSunHandle;

	private void Awake()
	{
		num = transform.Find("num");
		sunTextAlignGroup = num.GetComponent<AutoAlignTextIconGroup>();
		// Replaces any serialized value with the button found on the "btn_gem" child.
		buyButton = transform.Find("btn_gem").GetComponent<Button>();
		buyButton.onClick.AddListener(delegate
		{
			BuySun();
		});
	}

	public void Setup(int id, TimeCollectingConfigData data)
	{
		this.id = id;
		this.data = data;
		sunPerSecond = GameplayManager.Instance.moneyPerSec;
		// For example, a rate of 50 per second and a Time of 60 gives a sun amount of 3000.
		sun = MathScript.instance.Product(sunPerSecond, data.Time);
		sunTextAlignGroup.SetText(MathScript.instance.FormatNumbers(sun));
		// Price is parsed with long.Parse, so a non-numeric config price throws.
		diamonPrice = long.Parse(data.Price);
		diamonText.text = diamonPrice.ToString();
	}

	private void OnEnable()
	{
	}

	private void BuySun()
	{
		long diamon = DataAPIManager.instance.GetDiamon();
		if (diamon >= diamonPrice)
		{
			string money = GameplayManager.Instance.allMoney;
			// The new total is passed on to GameplayView.UpdateMoney; allMoney is not assigned
			// here.
			money = MathScript.instance.Sum(money, sun);
			diamon -= diamonPrice;
			DataAPIManager.instance.SaveDiamon(diamon);
			TopBar.instance.UpdateDiamon();
			GameplayView.instance.UpdateMoney(money);
			if (this.OnBuyTimeSunHandle != null)
			{
				this.OnBuyTimeSunHandle();
			}
			double iconCount = MathScript.instance.StringToNum(sun);
			// Caps the animated icons at 30, and negative values also become 30; 12 sun flies 12
			// icons, while 3000 sun flies 30.
			if (iconCount > 30.0 || iconCount < 0.0)
			{
				iconCount = 30.0;
			}
			Sprite iconSpriteByItemId = GameDefine.GetIconSpriteByItemId(GameDefine.ITEM_ID.SUN);
			GameObject target = GameplayView.instance.GetCollectingMovingTarget().gameObject;
			BundleRewardMovement.Instance.DoAnimRewardMovement(iconSpriteByItemId, Vector3.zero, (int)iconCount, target, 0.2f, 0.5f, 0.3f, new RandomScaleUpAnim(2f), new MoveSplineAndFade(0.5f, 0.4f), new ZoomBounceAnim(target.transform, 5, 0.2f), null);
		}
		else
		{
			// For example, a price of 50 with 20 diamonds owned asks for 30 more.
			long shortfall = diamonPrice - diamon;
			DialogManager.Instance.ShowDialog(DialogIndex.uiConfirm, new ConfirmPopupParam("SHOPPING", "You need more " + shortfall + " <sprite>iap_currency</sprite>\nBuy more?", true, delegate
			{
				DialogManager.Instance.ShowDialog(DialogIndex.uiShop_Gem);
			}));
		}
	}
}
