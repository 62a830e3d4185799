/*
 * Works out how much money the player earned while away and offers to claim it once, twice after a
 * rewarded ad, or three times for a gem price. OnSetup reads the stored logout date and tick
 * count, and ProtocolTimeOffline turns the elapsed time into a capped amount, a VIP bonus and a
 * readable duration, also deciding whether the claim button pays out or just closes. Every claim
 * path ends in MoneyReward, which adds the multiplied amount to GameplayManager's money, hides the
 * dialog and flies sun icons to the collecting target. The two multiplier buttons pop in with a
 * scale tween once the show animation ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class uiEarning_Offline : BaseDialog
{
    [SerializeField]
    private Button claimButton;
    [SerializeField]
    private Button claimX2Button;
    [SerializeField]
    private Button claimX3Button;
    /// <summary>
    /// Gem cost of the triple claim, shown on diamonPriceText during setup and deducted in
    /// ClaimX3Reward.
    /// </summary>
    [SerializeField]
    private long diamonPrice;
    [SerializeField]
    private TextMeshProUGUI timeOffline;
    [SerializeField]
    private TextMeshProUGUI moneyOffline;
    [SerializeField]
    private TextMeshProUGUI diamonPriceText;

    /// <summary>
    /// lastTimeOnl holds the stored logout time as DateTime ticks, offlineTime the elapsed
    /// milliseconds and seconds the elapsed seconds.
    /// </summary>
    private ulong lastTimeOnl;
    private ulong offlineTime;
    private float seconds;
    private string moneyOff;
    private string bonusVip;
    /// <summary>
    /// True only when there was a tree to earn with; it decides whether the claim buttons pay out
    /// or the dialog just closes.
    /// </summary>
    private bool haveMoneyOff = false;
    private DateTime lastDateTimeOnl;
    bool isAds;

    public override void OnSetup(DialogParam param = null)
    {
        base.OnSetup(null);
        // Parsed with the invariant culture so the saved text reads the same whatever the device's
        // locale.
        lastDateTimeOnl = DateTime.Parse(DataAPIManager.instance.GetDateOff(), System.Globalization.CultureInfo.InvariantCulture);
        lastTimeOnl = DataAPIManager.instance.GetTimeOff();
        ProtocolTimeOffline(lastTimeOnl);
        diamonPriceText.text = diamonPrice.ToString();
    }
    protected override void OnBeginShowAnimation()
    {
        base.OnBeginShowAnimation();
        // The multiplier buttons start at zero scale so OnEndShowAnimation can grow them in.
        claimX2Button.transform.localScale = Vector3.zero;
        claimX3Button.transform.localScale = Vector3.zero;
    }

    protected override void OnEndShowAnimation()
    {
        base.OnEndShowAnimation();
        // Overshoots to 1.2 in 0.3 s, then settles to 1 in 0.2 s, giving a pop once the dialog is
        // fully shown.
        claimX2Button.transform.DOScale(1.2f, 0.3f).onComplete = delegate
        {
            this.claimX2Button.transform.DOScale(1f, 0.2f);
        };

        claimX3Button.transform.DOScale(1.2f, 0.3f).onComplete = delegate
        {
            this.claimX3Button.transform.DOScale(1f, 0.2f);
        };
    }

    private void ProtocolTimeOffline(ulong lastTimeOnl)
    {
        // If the stored date is not in the past, the duration shows as zero and no amount is
        // computed here.
        if (DateTime.Now > lastDateTimeOnl)
        {
            ulong elapsedTicks;
            elapsedTicks = (ulong)DateTime.Now.Ticks - lastTimeOnl;
            // DateTime ticks are 100 ns, so dividing by 10,000 gives milliseconds and dividing by
            // 1000 below gives seconds.
            offlineTime = elapsedTicks / 10000;
            seconds = (float)offlineTime / 1000;
            int treeCount = DataAPIManager.instance.GetTreeOwn();
            // With no trees owned nothing is earned: the main button reads CLOSE and both
            // multiplier buttons are disabled.
            if (treeCount >0)
            {
                bool vip = LocalStatisticsTracker.Instance.Data.playerData.isVipUser;
                int MaxLevel = DataAPIManager.instance.GetMaxLevel();
                string basesun = ConfigManager.Instance.TreeConfig.GetTreeInfoByID(1).Basesun;
                string productvalue = MathScript.instance.Product(basesun, ConfigManager.Instance.CalculatorTreeConfig.GetValueByLevel(MaxLevel).Productvalue);
                // calculate money off
                moneyOff = MathScript.instance.Product(DataAPIManager.instance.GetSunPerSecond(), seconds.ToString("00"));
                // Earnings are sun per second times the elapsed seconds, rounded to whole seconds
                // by the "00" format, and capped at ten times the product value of the highest
                // level, e.g. with a product value of 500 anything from 5000 up becomes 5000.
                if (MathScript.instance.Compares(moneyOff, MathScript.instance.Product(productvalue, "10")) >= 0)
                {
                    moneyOff = MathScript.instance.Product(productvalue, "10");
                }
                // The bonus is 150/100 of the capped amount and is worked out after the cap, so a
                // VIP player gets 2.5 times it: 1000 becomes 2500.
                bonusVip = MathScript.instance.Quotient(MathScript.instance.Product(moneyOff, "150"), "100");
                // update ui
                if (vip)
                {
                    moneyOff = MathScript.instance.Sum(moneyOff, bonusVip);
                }
                moneyOffline.text = "+ " + MathScript.instance.FormatNumbers(moneyOff);
                claimButton.interactable = true;
                claimButton.GetComponentInChildren<TextMeshProUGUI>().text = "CLAIM";
                claimX2Button.interactable = true;
                claimX3Button.interactable = true;
                haveMoneyOff = true; 
            }
            else
            {
                moneyOff = "0";
                bonusVip = "0";
                moneyOffline.text = "+ " + moneyOff;
                claimButton.interactable = true;
                claimButton.GetComponentInChildren<TextMeshProUGUI>().text = "CLOSE";
                claimX2Button.interactable = false;
                claimX3Button.interactable = false;
                haveMoneyOff = false;
            }

            // update time offline
            double t = seconds;
            // Splits the seconds by the sizes this code labels: y is 29,030,400 s, m 2,419,200 s,
            // w 604,800 s and d 86,400 s. Each of those is written only when reached, while hours,
            // minutes and seconds always are, e.g. 90061 s gives "1d 1h 01m 01s".
            string time = string.Empty;
            if (t >= 29030400)
            {
                time += (int)t / 29030400 + "y ";
                t -= ((int)t / 29030400) * 29030400;
            }
            if (t >= 2419200)
            {
                time += (int)t / 2419200 + "m ";
                t -= ((int)t / 2419200) * 2419200;
            }
            if (t >= 604800)
            {
                time += (int)t / 604800 + "w ";
                t -= ((int)t / 604800) * 604800;
            }
            if (t >= 86400)
            {
                time += (int)t / 86400 + "d ";
                t -= ((int)t / 86400) * 86400;
            }

            time += ((int)t / 3600) + "h ";
            t -= ((int)t / 3600) * 3600;

            time += ((int)t / 60).ToString("00") + "m ";
            time += ((int)t % 60).ToString("00") + "s";
            if (timeOffline != null)
                timeOffline.text = time;
        }
        else
        {
            timeOffline.text = "00h" + " " + "00m" + " " + "00s";
        }
    }

    public void ClaimReward()
    {
        // Without earnings this button only closes the dialog.
        if(haveMoneyOff)
            MoneyReward(1);
        else
        {
            DialogManager.Instance.HideDialog(this);
        }
    }
    public void ClaimX2Reward()
    {
        if(haveMoneyOff)
        {
            // The payout happens in the ad callback and only when the ad reports the reward as
            // earned; otherwise a red notice is shown and the dialog stays open.
            AdsManager.Instance.ShowRewardedAds(delegate (bool canGetReward) 
            {
                if (canGetReward)
                {
                    MoneyReward(2);
                }
                else
                {

                    TextNotify.Instance.ShowTextNotify(
                        "You must complete ads first",
                        GameplayView.instance.NotifyPosition.position,
                        "#" + ColorUtility.ToHtmlStringRGBA(Color.red),
                        "#" + ColorUtility.ToHtmlStringRGBA(Color.gray),
                        1
                        );
                }


            });
        }
    }
    public void ClaimX3Reward()
    {
        if (haveMoneyOff)
        {
            long gems = DataAPIManager.instance.GetDiamon();
            // Nothing happens when gems are short. MoneyReward hides the dialog before the gems
            // are charged and saved, and the gem animation then flies 30 icons to the top bar.
            if (gems >= diamonPrice)
            {
                MoneyReward(3);
                gems -= diamonPrice;
                DataAPIManager.instance.SaveDiamon(gems);
                TopBar.instance.UpdateDiamon();
                //reward

                var icon = GameDefine.GetIconSpriteByItemId(GameDefine.ITEM_ID.GEM);
                BundleRewardMovement.Instance.DoAnimRewardMovement(
                    icon,
                    Vector3.zero,
                    30,
                    TopBar.instance.diamondIcon.gameObject, 0.2f, 0.5f, 0.3f,
                    new BounceAnim(),
                    new MoveSplineAndFade(0.5f, 0.4f),
                    new ZoomBounceAnim(Vector3.one, 5, 0.2f));
            }

        }
    }

    void MoneyReward(int xValue)
    {
        string allMoney = GameplayManager.Instance.allMoney;
        // xValue multiplies the amount computed at setup, VIP bonus included, so the triple claim
        // pays three times moneyOff.
        string moneyCalculator = MathScript.instance.Product(moneyOff, xValue.ToString());
        allMoney = MathScript.instance.Sum(allMoney, moneyCalculator);
        GameplayView.instance.UpdateMoney(allMoney);
        DialogManager.Instance.HideDialog(this);

        // moneyPickUp reward
        var icon = GameDefine.GetIconSpriteByItemId(GameDefine.ITEM_ID.SUN);
        // The sun icons fly to whatever collecting target the gameplay view returns, and the
        // closing zoom-bounce plays on that same target.
        var target = GameplayView.instance.GetCollectingMovingTarget();
        BundleRewardMovement.Instance.DoAnimRewardMovement(
            icon, 
            Vector3.zero,
            30 ,
            target.gameObject , 
            0.3f, 0.5f, 0.3f,
            new BounceAnim(),
            new MoveSplineAndFade(0.5f, 0.4f),
            new ZoomBounceAnim(target, 5, 0.2f));
    }

    /// <summary>
    /// Waits 0.5 s, then checks isAds every 5 s plus one frame, and once it is true calls the
    /// callback with 2.
    /// </summary>
    private IEnumerator X2RewardWaitForAds(Action<int> callBack = null)
    {
        yield return new WaitForSeconds(0.5f);
        while (!isAds)
        {
            yield return new WaitForSeconds(5);
            yield return null;
        }
        if (callBack != null)
        {
            callBack(2);
        }
    }
}
