/*
 * Turns purchase events into game rewards. Enabling the component subscribes its handlers to the
 * static purchase and shop-selection events and disabling removes them, so the handlers run only
 * while it is active. A successful purchase ID is looked up in a static table built on first use,
 * and its index picks either a gem grant or a VIP grant; the restore entry replays every stored
 * purchase through the same method. Failures are shown through the shop's message box, and
 * selection changes are only logged in debug mode.
 */
using System.Collections.Generic;

using UnityEngine;


namespace SIS 
{
public class IAPListener : MonoBehaviour
{	

    /// <summary>
    /// Maps each product ID to a case index in HandleSuccessfulPurchase; shared by all instances
    /// and filled lazily on the first successful purchase.
    /// </summary>
    private static Dictionary<string, int> iapDic;
        
    void OnEnable()
	{
		IAPManager.purchaseSucceededEvent += HandleSuccessfulPurchase;
		IAPManager.purchaseFailedEvent    += HandleFailedPurchase;
		
		ShopManager.itemSelectedEvent     += HandleSelectedItem;
		ShopManager.itemDeselectedEvent   += HandleDeselectedItem;
	}
	
	void OnDisable()
	{
		IAPManager.purchaseSucceededEvent -= HandleSuccessfulPurchase;
        IAPManager.purchaseFailedEvent    -= HandleFailedPurchase;
		
		ShopManager.itemSelectedEvent     -= HandleSelectedItem;
		ShopManager.itemDeselectedEvent   -= HandleDeselectedItem;
	}

	public void HandleSuccessfulPurchase(string id)
    {
        if (id != null)
        {
            if (iapDic == null)
            {
                iapDic = new Dictionary<string, int>(10)
                {
                    {"mergemoney.diamond_pack_1" ,0},
                    {"mergemoney.diamond_pack_2" ,1},
                    {"mergemoney.diamond_pack_3" ,2},
                    {"mergemoney.diamond_pack_4" ,3},
                    {"mergemoney.diamond_pack_5" ,4},
                    {"mergemoney.diamond_pack_6" ,5},

                    {"mergemoney.weekly_vip", 6}, 
                    {"mergemoney.month_vip", 7},
                    {"mergemoney.year_vip", 8},
                    {"restore",9},
                };
            }

            int type;
            // IDs not in the table grant nothing but still reach the log line at the end.
            if (iapDic.TryGetValue(id, out type))
            {
                switch (type)
                {
                    // Cases 0 to 5 are the six gem packs, granting 30, 180, 420, 960, 2550 and
                    // 5700 gems in that order.
                    case 0:
                        GameplayManager.Instance.GetReward(GameDefine.ITEM_ID.GEM, 30);
                        break;
                    case 1:
                        GameplayManager.Instance.GetReward(GameDefine.ITEM_ID.GEM, 180);
                        break;
                    case 2:
                        GameplayManager.Instance.GetReward(GameDefine.ITEM_ID.GEM, 420);
                        break;
                    case 3:
                        GameplayManager.Instance.GetReward(GameDefine.ITEM_ID.GEM, 960);
                        break;
                    case 4:
                        GameplayManager.Instance.GetReward(GameDefine.ITEM_ID.GEM, 2550);
                        break;
                    case 5:
                        GameplayManager.Instance.GetReward(GameDefine.ITEM_ID.GEM, 5700);
                        break;
                        
                    case 6:
                        GameplayManager.Instance.HandleBuyVip(GameDefine.VIP_TYPE.Subscription);
                        break;
                    case 7:
                        GameplayManager.Instance.HandleBuyVip(GameDefine.VIP_TYPE.OneMonth);
                        break;
                    case 8:
                        GameplayManager.Instance.HandleBuyVip(GameDefine.VIP_TYPE.OneYear);
                        break;
                    // Restore shows the confirmation dialog first, then feeds each ID returned by
                    // DBManager.GetAllPurchased(true) back into this method, so every restored
                    // item goes through the same reward path as a new purchase.
                    case 9:
                        DialogManager.Instance.ShowDialog(DialogIndex.uiConfirm,
                            new ConfirmPopupParam("RESTORE PURCHASE",
                                "Your Purchased Items Have Restored Successful!", false));
                        List<string> restore_list = DBManager.GetAllPurchased(true);
                        int restore_count = restore_list.Count;
                        Debug.Log(string.Concat("Restore Purchased Count:", restore_count));
                        for (int i = 0; i < restore_count; i++)
                        {
                            Debug.Log("Restore Purchased:" + restore_list[i]);
                            HandleSuccessfulPurchase(restore_list[i]);
                        }            
                        break;
                }
            }
        }
        // Runs for every call, including null and unknown IDs and each restored item.
        Debug.Log("IAPListener reports: HandleSuccessfulPurchase: " + id);
    }

    void ShowMessage(string text)
    {
        if (ShopManager.GetInstance())
            ShopManager.ShowMessage(text);
    }

    void HandleFailedPurchase(string error)
    {
        // The error text is shown only when a shop manager instance exists; otherwise it is
        // dropped.
        if (ShopManager.GetInstance())
            ShopManager.ShowMessage(error);
    }

    void HandleSelectedItem(string id)
    {
        if (IAPManager.isDebug)
        {
            Debug.Log("Selected: " + id);
        }
    }

    void HandleDeselectedItem(string id)
    {
        if (IAPManager.isDebug)
        {
            Debug.Log("Deselected: " + id);
        }
    }
}
}
