/*
 * Offers one boost, bought through a rewarded ad or with gems, and closes itself after a 60-second
 * countdown. OnSetup fills the description, icon and gem price from the boost config in the
 * parameter, pauses GameplayManager's random box and starts the countdown that Update advances.
 * Buying and closing both stop the countdown, clear CheckRuleOffer.showedOffer, resume the random
 * box and call CloseMergeHandle for ULTRA_MERGE. Buying also raises OnOfferBuyBoostHandle with the
 * boost id.
 */
using UnityEngine;
using UnityEngine.UI;
using Simple_Utility_Template;
using TMPro;
using static GameDefine;


public class OfferDialog : BaseDialog
{
	//---------------------------------------------------------------------------------------
	//EVENT
	//---------------------------------------------------------------------------------------
	public static event OfferBuyBoostHandle OnOfferBuyBoostHandle;
	//--------------------------------------------------------------------------------------
	//Serialize Variables
	//--------------------------------------------------------------------------------------
	[SerializeField] private Button btnClose;
	[SerializeField] private Button btnFree;
	[SerializeField] private Button btnGem;
	
	[SerializeField] private TextMeshProUGUI detailOfferText;
	[SerializeField] private Image offerImg;    
	private OfferDialogParam data;

	//----------------------------------------------------------------------------------------
	//Private Variables
	//----------------------------------------------------------------------------------------
	private BOOST_CONFIGData cf;
	private GameDefine.BoostID offerID;
	private Sprite iconSprite;
	private int gemPrice;
	private string detailTxt;
	private AutoAlignTextIconGroup textPrice;
	private float time;
	private float timeClose;

	/// <summary>
	/// Gates Update. OnEnable clears it and OnSetup sets it. Every exit path clears it again, so
	/// the timeout calls OnClose only once per showing.
	/// </summary>
	private bool startCountDown;

    private void Awake()
    {
		btnClose 		= transform.Find("btn_cancel").GetComponent<Button>();
		btnFree    	    = transform.Find("btn_free").GetComponent<Button>();
		btnGem    	    = transform.Find("btn_gem").GetComponent<Button>();
		
		detailOfferText = transform.Find("lblDescription").GetComponent<TextMeshProUGUI>();
		offerImg		= transform.Find("icon").GetComponent<Image>();
		textPrice	    = btnGem.GetComponentInChildren<AutoAlignTextIconGroup>();
		//--------------------------------------------------------------------
		btnClose.onClick.AddListener(()=>{
			OnClose();
		});	

		btnFree.onClick.AddListener(()=>{
			BuyBoostFree();
		});	

		btnGem.onClick.AddListener(()=>{
			BuyGemBoost();
		});	

		// Seconds the offer stays open without an answer.
		timeClose = 60;
		

    }

	private void OnEnable()
	{
		startCountDown = false;
	}

    public override void OnSetup(DialogParam param = null)
	{
		base.OnSetup(param);
		// Reset on every setup so a reused dialog gets the full 60 seconds.
		time = 0;
		data = (OfferDialogParam)param;
		cf				= data.cfData;
		offerID    		= cf.BOOSTID;
		gemPrice    	= cf.Price;
		detailTxt		= cf.Detail;
        detailOfferText.text    = detailTxt;
		// The icon name uses the boost id's integer value, so id 2 loads icon_boost_2.
		iconSprite 		= SimpleResourcesManager.Instance.GetSprite( "icon_boost_" + ((int)offerID) ,string.Empty);
        offerImg.sprite = iconSprite;
		offerImg.SetNativeSize();
		
        textPrice.SetText(gemPrice.ToString());
		// The random box stays paused while the offer is open; every exit path restarts it.
		GameplayManager.Instance.StopRandomBox();
		startCountDown = true;

    }
	private void Update()
	{
		if(startCountDown)
		{
			// Adds up frame time; once it reaches 60 s, the offer closes as if cancelled.
			if(time < timeClose) 
			{
				time += Time.deltaTime;
			}	
			else
			{
				OnClose();
			}
		}
	}
    public void BuyBoostFree(){
		// Grants the boost only when the ad callback reports the reward can be given; otherwise a
		// red notice asks the player to finish the ad.
		AdsManager.Instance.ShowRewardedAds( ( bool canGetReward ) =>{
			if (canGetReward) {
				BuyBoost();		
			} else {
				TextNotify.Instance.ShowTextNotify( "You must complete ads first", GameplayView.instance.NotifyPosition.position, "#"+ ColorUtility.ToHtmlStringRGBA(Color.red), "#"+ ColorUtility.ToHtmlStringRGBA(Color.gray), 1  );
			} 
		});
	}

	public void BuyGemBoost(){
		var gems  = DataAPIManager.instance.GetDiamon();
		// With too few gems nothing happens and the dialog stays open. Otherwise the boost is
		// granted, then the price is subtracted, saved and shown in the top bar.
		if(gems >= gemPrice){
			BuyBoost();
			gems -= gemPrice;
			DataAPIManager.instance.SaveDiamon(gems);
			TopBar.instance.UpdateDiamon();
		}
	}

	private void BuyBoost(){
		startCountDown = false;
		if (OnOfferBuyBoostHandle != null)
		{
			OnOfferBuyBoostHandle((int)offerID);
		}
		if (offerID == GameDefine.BoostID.ULTRA_MERGE)
		{
			CheckRuleOffer.Instance.CloseMergeHandle();
		}
		// Here showedOffer and the random box are reset inside the hide callback, whereas OnClose
		// resets them right after asking to hide.
		DialogManager.Instance.HideDialog(this,false,() =>
		{
			CheckRuleOffer.Instance.showedOffer = false;
			GameplayManager.Instance.BeginRandomBox();
		});
	}

	public void OnClose(){
		startCountDown = false;
		DialogManager.Instance.HideDialog(this);
		CheckRuleOffer.Instance.showedOffer = false;
		GameplayManager.Instance.BeginRandomBox();
		if (offerID == GameDefine.BoostID.ULTRA_MERGE)
		{
			CheckRuleOffer.Instance.CloseMergeHandle();
		}
	}
	
}
