/*
 * Shows the merge result for a newly reached level: two copies of the previous level's pot merge
 * into the new pot, and the next pot is previewed. OnSetup copies the level, money and time values
 * from the parameter, sets the level label and two fill bars, then calls ResetUI to hide every
 * effect and load sprites for that level. OnEndShowAnimation plays a timed chain, using LeanTween
 * delays and DOTween tweens, that ends by revealing the claim button. OnClose switches to the shop
 * tab, hides the dialog, saves the level as the new maximum and raises OnLevelHandel.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;
using Simple_Utility_Template;
using static GameDefine;

public class NewDialog : BaseDialog
{
    //----------------------------------------------------------------------------------------
    // EVENT 
    //----------------------------------------------------------------------------------------
    public static event LevelHandel OnLevelHandel;


    //----------------------------------------------------------------------------------------
    // Private Variables
    //----------------------------------------------------------------------------------------
    private NewPlantDialogParam data;
    [SerializeField] private TextMeshProUGUI levelText;
    /// <summary>
    /// Shown only while another tree exists after this level; OnSetup toggles it.
    /// </summary>
    [SerializeField] private GameObject nextplant;
    [SerializeField] private Image earningProcess;
    [SerializeField] private Image speedProcess;


    private int level;
    private int maxLevel;
    private float time;
    private float maxTime;
    /// <summary>
    /// Kept as strings and turned into numbers only by MathScript.StringToNum in SetEarningProcess.
    /// </summary>
    private string money;
    private string maxMoney;
    /// <summary>
    /// Refreshed from GameplayManager on every SetSpeedProcess call.
    /// </summary>
    private float maxTimeValue;
    private float minTimeValue;

    // BG 
    private Transform slot1;
    private Transform slot2;
    private Transform reward;
    private Transform glow;
    private ParticleSystem dropContifi;
    private ParticleSystem explodeContifi;
    private ParticleSystem mergeFx;
    private ParticleSystem equipparticle;
    private ParticleSystem spark;

    // Reward
    private Transform currentSlot;
    private Transform nextReward;
    private Transform btn_claim;
    private Transform btn_share;
    private Transform currentPotInfo;
    private Image currentSlotImg;
    private Image nextSlotImg;

    // const
    private Vector2 initSlot1Pos;
    /// <summary>
    /// Anchored positions captured in Start so ResetUI can put both slots back after the merge
    /// tween moves them onto the result icon.
    /// </summary>
    private Vector2 initSlot2Pos;

    private void Awake()
    {
        // Every child is looked up by name, so a renamed or missing child gives null here and a
        // later call on it throws.
        slot1  = transform.Find("slot1");
        slot2  = transform.Find("slot2");
        reward = transform.Find("reward");

        nextReward  = reward.Find("next");
        currentSlot = reward.Find("current");
        glow        = currentSlot.Find("glowFx");
        spark       = currentSlot.Find("spark").GetComponent<ParticleSystem>();

        currentSlotImg = currentSlot.Find("icon").GetComponent<Image>();
        nextSlotImg    = nextReward.Find("icon").GetComponent<Image>();

        btn_claim   = transform.Find("btn_claim");
        btn_share   = transform.Find("btn_share");

        currentPotInfo = reward.Find("currentPotInfo");

        dropContifi     = transform.Find("dropContifi").GetComponent<ParticleSystem>();
        explodeContifi  = transform.Find("explodeContifi").GetComponent<ParticleSystem>();
        mergeFx         = transform.Find("merge").GetComponent<ParticleSystem>();
        equipparticle   = transform.Find("equipparticle").GetComponent<ParticleSystem>();

        CanHideOnBackButton = false;
    }

	private void Start()
	{
        initSlot1Pos = slot1.GetComponent<RectTransform>().anchoredPosition;
        initSlot2Pos = slot2.GetComponent<RectTransform>().anchoredPosition;

        btn_share.gameObject.SetActive(false);

		
	}
	public override void OnSetup(DialogParam param = null)
	{
		base.OnSetup();

        maxLevel 		= DataAPIManager.instance.GetMaxLevel();
        // A param of another DialogParam type throws InvalidCastException here, and a null param
        // throws on the next line.
        data            = (NewPlantDialogParam)param; // Get data from parameter
        level           = data.level;
        money           = data.money;
        maxMoney        = data.maxMoney;
        time            = data.time;
        maxTime         = data.maxTime;

        // With 10 trees, for example, level 9 shows the next-plant marker and level 10 hides it.
        if(level < GameplayManager.Instance.listTree.Count)
            nextplant.SetActive(true);
        else
            nextplant.SetActive(false);
       

        levelText.text = "Level " + level;
        SetEarningProcess(money, maxMoney);
        SetSpeedProcess(time, maxTime);

        // Must run after level is set, because it picks sprites for level-1, level and level+1.
        ResetUI();

	}

    private void SetEarningProcess(string current, string max)
    {
        // Ratio of current to max money plus a 0.2 offset, so "50" of "100" gives 0.5 + 0.2 = 0.7.
        // Image clamps fillAmount to 0..1, so any ratio of 0.8 or more shows a full bar.
        float value = (float)(MathScript.instance.StringToNum(current) / MathScript.instance.StringToNum(max)) + 0.2f; ;
       
        earningProcess.fillAmount = value;
    }

    private void SetSpeedProcess(float current, float max)
    {
        float value = 0;
        maxTimeValue = GameplayManager.Instance.MaxTime();
        minTimeValue = GameplayManager.Instance.MinTime();
        // Exact float comparisons: max time fills to 1 and min time to 0.4. Anything else fills to
        // current/max minus 0.15, so 5 of 10 gives 0.5 - 0.15 = 0.35.
        if(current == maxTimeValue)
        {
            value = 1;
        }
        else
        if(current == minTimeValue)
        {
            value = 0.4f;
        }
        else
        {
            value = current / maxTimeValue;
            value -= 0.15f;
        }

        speedProcess.fillAmount = value;
    }


    public void OnClose()
    {
        // The tab switch and hide request come before UpLevel, so OnLevelHandel subscribers run
        // after the dialog has been asked to hide.
        GameplayView.instance.tabController.SwitchTab(TAB_ID.SHOP);
        DialogManager.Instance.HideDialog(this);
        
        UpLevel(level);
    }

    private void UpLevel(int level)
    {
        // Replaces the max level read in OnSetup with the shown level, saves it, then passes that
        // same value to subscribers.
        maxLevel = level;
        DataAPIManager.instance.SaveMaxLevel(maxLevel);
        if (OnLevelHandel != null)
        {
            OnLevelHandel(maxLevel);
        }
    }

    //----------------------------------------------------------------------------------------
    // Animation
    //----------------------------------------------------------------------------------------
    protected override void OnBeginShowAnimation()
    {
        base.OnBeginShowAnimation();
    }

    /// <summary>
    /// Runs the merge sequence once the dialog finishes showing. It relies on ResetUI having hidden
    /// every piece and zeroed the button and preview scales.
    /// </summary>
    protected override void OnEndShowAnimation()
    {
        base.OnEndShowAnimation();

        slot1.gameObject.SetActive(true);
        slot2.gameObject.SetActive(true);
        
        // Both slots bounce in over 0.5 s; only slot1's completion starts the merge particles and
        // sound.
        ZoomBounceAnim slot1Anim = new ZoomBounceAnim(slot1, 1, 0.2f);
        ZoomBounceAnim slot2Anim = new ZoomBounceAnim(slot2, 1, 0.2f);

        slot1Anim.DoAnim(slot1, 0.5f, false, ()=>{
            mergeFx.gameObject.SetActive(true);
            mergeFx.Play();
            SimpleSoundManager.Instance.PlayMusic(GameDefine.SOUND_EVENT.mergeAnimStart, false);
            
        });
        slot2Anim.DoAnim(slot2, 0.5f, false, ()=>{
        });

        // One second after the show ends, both slots shrink to 0.3 scale and slide onto the result
        // icon.
        LeanTween.delayedCall(1, ()=>{
            // The target is the current-reward icon's anchored position raised by 25 units.
            Vector2 dstMove = currentSlot.GetComponent<RectTransform>().anchoredPosition;
            dstMove.y += 25;
            slot1.DOScale(0.3f, 0.3f).SetEase(Ease.InOutSine);
            slot2.DOScale(0.3f, 0.3f).SetEase(Ease.InOutSine);


            slot1.GetComponent<RectTransform>().DOAnchorPos(dstMove, 0.5f).SetEase(Ease.InOutElastic);

            // Only slot2's completion hides the slots. Both tweens last 0.5 s, so the slots arrive
            // together.
            slot2.GetComponent<RectTransform>().DOAnchorPos(dstMove, 0.5f).SetEase(Ease.InOutElastic).onComplete = () => {
                slot1.gameObject.SetActive(false);
                slot2.gameObject.SetActive(false);
            };

            equipparticle.gameObject.SetActive(true);
            equipparticle.Play();
            reward.gameObject.SetActive(true);
            // The result icon starts at 0.1 scale so the tweens below can grow it.
            currentSlot.transform.localScale = new Vector3(0.1f, 0.1f, 1);

            LeanTween.delayedCall(0.1f, ()=>{
                SimpleSoundManager.Instance.PlayMusic(GameDefine.SOUND_EVENT.mergeAnimImpact, false); 
                // Grows to 1.2 over 0.5 s and settles to 1 over 0.2 s, then fires sparks, confetti
                // and the congratulation sound.
                currentSlot.DOScale(1.2f, 0.5f).SetEase(Ease.InOutBounce).onComplete = () => {
                    currentSlot.DOScale(1f, 0.2f).SetEase(Ease.InOutBounce).onComplete = () => {
                        // Fx
                        spark.Play();
                        dropContifi.gameObject.SetActive(true);
                        explodeContifi.gameObject.SetActive(true);
                        dropContifi.Play();
                        explodeContifi.Play();

                        SimpleSoundManager.Instance.PlayMusic(GameDefine.SOUND_EVENT.mergeAnimCongrat, false);

                        // 0.2 s after the confetti, the pot info and next-reward preview appear.
                        LeanTween.delayedCall(0.2f, ()=>{
                            currentPotInfo.gameObject.SetActive(true);
                            nextReward.gameObject.SetActive(true);
                            // Below level 20, the claim button waits until the preview has scaled
                            // to 0.6. At 20 or above it appears at once. At level 20, ResetUI has
                            // already hidden the next icon.
                            if(level < 20)
                            {
                                nextReward.DOScale(0.6f, 0.2f).SetEase(Ease.InOutBounce).onComplete = () => {
                                    btn_claim.DOScale(1, 0.2f).SetEase(Ease.InOutBounce);
                                    btn_claim.gameObject.SetActive(true);
                                };
                            }
                            else
                            {
                                btn_claim.DOScale(1, 0.2f).SetEase(Ease.InOutBounce);
                                btn_claim.gameObject.SetActive(true);
                            }
                            
                            
                        });
                    };
                };
            });

            
        });
    }
    
    protected override void OnBeginHideAnimation()
	{
		base.OnBeginHideAnimation();



    }

	protected override void OnEndHideAnimation()
	{
		base.OnEndHideAnimation();
	}

    /// <summary>
    /// Puts every animated piece back in its starting state so OnEndShowAnimation can replay on
    /// each opening. Particles are stopped and hidden, slots are hidden at their captured positions
    /// and unit scale, and the buttons and preview are set to zero scale.
    /// </summary>
    private void ResetUI()
    {
        dropContifi.Stop();
        dropContifi.gameObject.SetActive(false);
        explodeContifi.Stop();
        explodeContifi.gameObject.SetActive(false);
        mergeFx.Stop();
        mergeFx.gameObject.SetActive(false);
        equipparticle.Stop();
        equipparticle.gameObject.SetActive(false);
        slot1.gameObject.SetActive(false);
        slot2.gameObject.SetActive(false);
        slot1.GetComponent<RectTransform>().anchoredPosition = initSlot1Pos;
        slot2.GetComponent<RectTransform>().anchoredPosition = initSlot2Pos;
        slot1.localScale = Vector3.one;
        slot2.localScale = Vector3.one;
        btn_claim.localScale = Vector3.zero;
        btn_share.localScale = Vector3.zero;
        nextReward.localScale = Vector3.zero;
        // Sprite names come from level: for level 3, both merge slots show pot_full_2, the result
        // shows pot_full_3 and the preview shows pot_full_4.
        slot1.GetComponent<Image>().sprite = SimpleResourcesManager.Instance.GetSprite("pot_full_" + (level-1));
        slot1.GetComponent<Image>().SetNativeSize();
        slot2.GetComponent<Image>().sprite = SimpleResourcesManager.Instance.GetSprite("pot_full_" + (level-1)); ;
        slot2.GetComponent<Image>().SetNativeSize();
        currentSlotImg.sprite = SimpleResourcesManager.Instance.GetSprite("pot_full_" + level);
        currentSlotImg.SetNativeSize();
        
        // Level 20 has no next pot, so its preview icon is deactivated.
        if (level == 20)
        {
            nextSlotImg.gameObject.SetActive(false);
        }
        else
        {
            nextSlotImg.sprite = SimpleResourcesManager.Instance.GetSprite("pot_full_" + (level + 1));
            nextSlotImg.SetNativeSize();
        }
        // These parents stay hidden until OnEndShowAnimation reveals them.
        nextReward.gameObject.SetActive(false);
        reward.gameObject.SetActive(false);
        currentPotInfo.gameObject.SetActive(false);
    }
  
}
