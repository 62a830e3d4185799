/*
 * Watches VIP state through two checks. CheckVipReward offers 10 gems through a confirm dialog
 * when more than a day has passed since claimVipTime. Update, once SetActive(true) is called, ends
 * VIP when the time since purchase reaches the limit for its type: 1, 30 or 365 days. On expiry it
 * clears the VIP fields, saves, notifies the player and stops watching. It then refreshes the map
 * lock state, the bonus values and, if open, the specials dialog.
 */
using Simple_Utility_Template;
using UnityEngine;

public class VipWatcherManager : Singleton_Template<VipWatcherManager>
{
  /// <summary>
  /// Set false in Awake and again on expiry; only SetActive turns it back on.
  /// </summary>
  bool isActive;
  private void Awake()
  {
    isActive = false;
  }
  public void SetActive(bool isActive)
  {
    this.isActive = isActive;
  }

  public void CheckVipReward()
  {
    var totalDaysSinceLastClaim = System.DateTime.UtcNow.Subtract(LocalStatisticsTracker.Instance.Data.playerData.claimVipTime);

    // The test is strictly more than one day: 1.5 days shows the dialog, exactly 1.0 does not. The
    // claim time is reset when the dialog is shown, not when it is confirmed.
    if (totalDaysSinceLastClaim.TotalDays > 1)
    {
        DialogManager.Instance.ShowDialog(DialogIndex.uiConfirm, new ConfirmPopupParam("VIP REWARD", "10<sprite>iap_currency</sprite> dialy vip reward", false, null, null, () =>
        {
            GameplayManager.Instance.GetReward(GameDefine.ITEM_ID.GEM, 10);
        }));
        LocalStatisticsTracker.Instance.Data.playerData.claimVipTime = System.DateTime.UtcNow;
        LocalStatisticsTracker.Instance.Save();
    }

  }

    // Update is called once per frame
    void Update()
  {
   // Every frame compares the current UTC time with bougthVipTime, for every VIP type.
   if(isActive)
    {
        if (LocalStatisticsTracker.Instance.Data.playerData.isVipUser)
            {
            System.DateTime now = System.DateTime.UtcNow;

            System.TimeSpan totalDaysSinceLastClaim = now.Subtract(LocalStatisticsTracker.Instance.Data.playerData.bougthVipTime);
            GameDefine.VIP_TYPE vipType = (GameDefine.VIP_TYPE)LocalStatisticsTracker.Instance.Data.playerData.vipType;

            bool isReachTime = false;



            // A type outside these three cases, such as the -1 written on expiry, leaves
            // isReachTime false.
            switch (vipType)
            {

                case GameDefine.VIP_TYPE.Subscription:
                    isReachTime = totalDaysSinceLastClaim.TotalDays >= 1;
                    break;
                case GameDefine.VIP_TYPE.OneMonth:
                    isReachTime = totalDaysSinceLastClaim.TotalDays >= 30;
                    break;
                case GameDefine.VIP_TYPE.OneYear:
                    isReachTime = totalDaysSinceLastClaim.TotalDays >= 365;
                    break;
            }
            if (isReachTime)
            {
                LocalStatisticsTracker.Instance.Data.playerData.isVipUser = false;
                LocalStatisticsTracker.Instance.Data.playerData.vipType = -1;
                LocalStatisticsTracker.Instance.Save();
                UINotify.Instance.Show(null, "VIP Profit Has Stop!!", null, 0);
                isActive = false;
                // With isActive now false, no further expiry checks run until SetActive(true) is
                // called.
                MapsManager.Instance.currentShelft.CheckLockLocation();
                GameplayManager.Instance.UpdateBonusValue();
                if (DialogManager.Instance.IsDialogVisible(DialogIndex.uiSpecials))
                    ((SpecialDialog)DialogManager.Instance.GetVisibleDialogById(DialogIndex.uiSpecials)).UpdateVipButton();
            }


        }
    }
  }
}
