using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lucky spin tab of the specials dialog: the lock view until the spin unlocks, else the wheel.
/// A day gives one free spin and a few spins for watching ads; more cost gems. Spinning is true
/// while the wheel turns.
/// </summary>
public class LuckySpin : MonoBehaviour
{
    public GameObject lockPanel;
    public GameObject unlockPanel;

    [SerializeField]
    private TextMeshProUGUI lblLock;
    [SerializeField]
    private Transform wheel;
    [SerializeField]
    private Button btnFree;
    [SerializeField]
    private Button btnAds;
    [SerializeField]
    private Button btnGem;
    [SerializeField]
    private TextMeshProUGUI lblAdsCount;
    [SerializeField]
    private TextMeshProUGUI lblPrice;

    private const float spinTime = 4f;

    public bool Spinning { get; private set; }

    private void Awake()
    {
        btnFree.onClick.AddListener(SpinFree);
        btnAds.onClick.AddListener(SpinAds);
        btnGem.onClick.AddListener(SpinGem);
    }

    public void UpdateTextLock(int level)
    {
        lblLock.text = "Unlock at level " + level;
    }

    public void InitSpin()
    {
        var playerData = LocalStatisticsTracker.Instance.Data.playerData;
        // The free spin takes the ad button's place until it is used.
        btnFree.gameObject.SetActive(playerData.dialyFreeCount > 0);
        btnAds.gameObject.SetActive(playerData.dialyFreeCount <= 0);
        btnAds.interactable = playerData.dialySpinCount > 0;
        lblAdsCount.text = playerData.dialySpinCount.ToString();
        lblPrice.text = ConfigManager.Instance.GameProperties.GetValueOfProperties(GameDefine.GameProperty.LuckySpinDiamond).ToString();
    }

    private void SpinFree()
    {
        if (Spinning || LocalStatisticsTracker.Instance.Data.playerData.dialyFreeCount <= 0)
            return;
        LocalStatisticsTracker.Instance.Data.playerData.dialyFreeCount--;
        Spin();
    }

    private void SpinAds()
    {
        if (Spinning || LocalStatisticsTracker.Instance.Data.playerData.dialySpinCount <= 0)
            return;
        AdsManager.Instance.ShowRewardedAds((isFinished) =>
        {
            if (!isFinished || Spinning)
                return;
            LocalStatisticsTracker.Instance.Data.playerData.dialySpinCount--;
            Spin();
        });
    }

    private void SpinGem()
    {
        if (Spinning)
            return;
        long price = ConfigManager.Instance.GameProperties.GetValueOfProperties(GameDefine.GameProperty.LuckySpinDiamond);
        if (GameplayManager.Instance.PayDiamon(price))
            Spin();
    }

    /// <summary>
    /// Draws a slot by the config's rates and turns the wheel a few rounds onto it; the reward is
    /// paid when the wheel stops.
    /// </summary>
    private void Spin()
    {
        Spinning = true;
        InitSpin();
        SimpleSoundManager.Instance.PlayMusic(GameDefine.SOUND_EVENT.spinStart);

        LUCKY_SPIN_CONFIGData[] gifts = ConfigManager.Instance.LuckySpinConfig.dataArray;
        int totalRate = 0;
        foreach (var gift in gifts)
            totalRate += gift.Rate;
        int roll = Random.Range(0, totalRate);
        int index = 0;
        while (roll >= gifts[index].Rate)
        {
            roll -= gifts[index].Rate;
            index++;
        }

        wheel.localEulerAngles = Vector3.zero;
        float angle = 360f * 5 + index * 360f / gifts.Length;
        wheel.DORotate(new Vector3(0f, 0f, -angle), spinTime, RotateMode.FastBeyond360).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            OnSpinDone(index);
        });
    }

    private void OnSpinDone(int index)
    {
        LUCKY_SPIN_CONFIGData gift = ConfigManager.Instance.LuckySpinConfig.dataArray[index];
        SimpleSoundManager.Instance.PlayMusic(GameDefine.SOUND_EVENT.spinReward);
        GameplayManager.Instance.GetReward(gift.ITEM_ID, gift.Amount);

        var spinData = LocalStatisticsTracker.Instance.Data.luckySpinData;
        spinData.numberOfSpinTime++;
        spinData.amoutRecieveGift[index]++;
        LocalStatisticsTracker.Instance.Save();

        Spinning = false;
        DailyQuestManager.Instance.TriggerAction(GameDefine.Quest_Action.SPIN_LUCKY_WHEEL);
        InitSpin();
    }
}
