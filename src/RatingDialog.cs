/*
 * Asks the player to rate the game. Cancel only hides the dialog. Rate calls
 * RatingManager.showRating, and in its callback the dialog is hidden and the player gets 50 gems.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Simple_Utility_Template;
using static GameDefine;
public class RatingDialog : BaseDialog
{
    
    //----------------------------------------------------------------------------------------
    //Serialize Fields
    //----------------------------------------------------------------------------------------
    // UI  
    Button cancelButton;
    Button rateButton;
   
    private void Awake()
    {
        cancelButton = transform.Find("btn_cancel").GetComponent<Button>();
        rateButton = transform.Find("btn_get").GetComponent<Button>();
        //------------------------------------------------------------------
        cancelButton.onClick.AddListener(()=>{
			OnClose();
		});
        rateButton.onClick.AddListener(()=>{
			RateButton();
		});
    }

    public void RateButton(  ){
		// The reward is granted only when showRating invokes this callback, after the hide is
		// requested.
		RatingManager.Instance.showRating("com.dravelia.mergemoney", () =>{
            OnClose(); 
            GameplayManager.Instance.GetReward(ITEM_ID.GEM, 50);
        });
	} 

    public void OnClose(){
		DialogManager.Instance.HideDialog(this);
	}
    
}
