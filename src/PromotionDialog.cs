/*
 * Shows a randomly chosen boost with its name, detail and price, bought through a rewarded ad or
 * with gems. OnSetup draws one index over listBoots. That index is both the list position of the
 * item shown and the boost id used for config and save data. Buying raises OnBuyBoostHandle with
 * that id. Buying and closing both hide the dialog and deactivate the shown item, so the next pick
 * starts with none active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Simple_Utility_Template;
using TMPro;
using static GameDefine;

public class PromotionDialog : BaseDialog
{ 
	//---------------------------------------------------------------------------------------
	//EVENT
	//---------------------------------------------------------------------------------------
	public static event BuyBoostHandle OnBuyBoostHandle;

	//--------------------------------------------------------------------------------------
	//Serialize Variables
	//--------------------------------------------------------------------------------------
	[SerializeField] TextMeshProUGUI nameText;
	[SerializeField] TextMeshProUGUI detailText;
	[SerializeField] TextMeshProUGUI priceText;

	private int id;
	private BOOST_CONFIGData cf ;
	private BoostData data;
	private Transform boostItem;
	private bool isAds = false;

	/// <summary>
	/// Order must match boost ids, since the same random number indexes this list and the boost
	/// config.
	/// </summary>
	[SerializeField] private List<Transform > listBoots = new List<Transform>();

	public override void OnSetup( DialogParam param = null ){
		base.OnSetup();
		
		isAds = false;
		// The upper bound is exclusive, so with 4 items id is 0 to 3. An empty list gives 0, and
		// the lookup in Setup throws.
		id = Random.Range(0, listBoots.Count);
		cf = ConfigManager.Instance.BoostConfig.GetBoostInfoByID(id);
		data =  DataAPIManager.instance.GetBoostData(id);
		boostItem = null;
		
		Setup();
	}

	private void Setup(){
		boostItem = listBoots[id];
		boostItem.gameObject.SetActive(true);
		nameText.text = cf.Name;
		detailText.text = cf.Detail;
		priceText.text = cf.Price.ToString();

	}
    
	public void BuyBoostByAds(){
		AdsManager.Instance.ShowRewardedAds( ( bool canGetReward ) =>{
			if (canGetReward) {
				BuyBoost();		
			} else {
				TextNotify.Instance.ShowTextNotify( "You must complete ads first", GameplayView.instance.NotifyPosition.position, "#"+ ColorUtility.ToHtmlStringRGBA(Color.red), "#"+ ColorUtility.ToHtmlStringRGBA(Color.gray), 1  );
			} 
		});
	}

	public void BuyBoostByDiamon(){
		var gems  = DataAPIManager.instance.GetDiamon();
		// Gems are deducted and saved before the boost is granted; with too few gems nothing
		// happens.
		if(gems >= cf.Price){
			gems -= cf.Price;
			DataAPIManager.instance.SaveDiamon(gems);
			TopBar.instance.UpdateDiamon();
			BuyBoost();
		}
	}

	IEnumerator WaitForAds(System.Action callBack = null){
		 yield return new WaitForSeconds(0.5f);
		 while(!isAds){
			 yield return new WaitForSeconds(5);
			 yield return null;
		 }
		
		 if (callBack != null)
        {
            callBack();
        }
	}


	private void BuyBoost(){
		if (OnBuyBoostHandle != null)
        {
            OnBuyBoostHandle(id);
        }
		DialogManager.Instance.HideDialog(this);
		boostItem.gameObject.SetActive(false);
	}

	public void OnClose(){
		DialogManager.Instance.HideDialog(this);
		boostItem.gameObject.SetActive(false);
	}

}
