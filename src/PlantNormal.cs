/*
 * Runs one plant on the field: it sets the plant up from config, starts a drag from a touch,
 * merges two plants of equal grade into the next grade, speeds up its leaves on a tap, and sells
 * the plant for a refund. Setup reads gradePlant and calls root.Setup, so the grade and root must
 * be assigned before it runs. MergePlant follows that order for the plant it spawns: it sets the
 * location and grade, then calls Setup. Merging and selling both end in DesTroy, which removes the
 * object and then runs MapsManager's ClearList callback. All money amounts are strings that
 * MathScript combines.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class PlantNormal : MonoBehaviour
{
    public static DragHandle OnDragHandle;
    /// <summary>
    /// Offset from the plant's position to the touch point, in world units, recorded when a touch
    /// begins on this plant.
    /// </summary>
    protected float deltaX;

    protected float deltaY;

    protected Vector2 touchPos;

    protected Vector2 touchMousePos;

    public bool isMerge;

    public PlantControl plantMerge;
    public PlantControl plantMove;
    protected SpriteRenderer spriteRenderer;
    protected bool isDrag;
    protected bool isGround;
    protected bool isDelete;

    protected bool isShake;
    /// <summary>
    /// When true, DragNotClick returns before setting any drag flags, so a touch can't start a
    /// drag.
    /// </summary>
    protected bool lockDrag;

    protected ParticleSystem sunshineEffect;
    public bool LockDrag
    {
        get { return lockDrag; }
        set { lockDrag = value; }
    }

    public Rigidbody2D rb;
    public RootManager root;
    public Transform currentLocation;
    public Transform nextLocation;
    public Transform moveLocation;
    public int id;
    public int locationID;
    public int gradePlant;
    public string money;
    public string maxMoney;
    public Sprite sprite;
    public float timeMoney;
    public float maxTime;
    public string baseMoney;
    public string moneyCollect;
    /// <summary>
    /// Counts taps toward the rain effect. It is reset to zero one second after the rain plays.
    /// </summary>
    private int clickCount = 0;
    /// <summary>
    /// Cleared when the rain plays and set again by the delayed reset, so taps made during that
    /// second can't start another rain.
    /// </summary>
    private bool canHasRain = true;
    /// <summary>
    /// Every config lookup uses tree ID 1, because id is set to 1 here. Per-leaf money is Basesun
    /// times the Productvalue for gradePlant, and the cycle time is scaled the same way. For
    /// example, Basesun "10" and Productvalue "4" give money "40". maxMoney and maxTime use the
    /// level equal to the number of tree prefabs, and are only passed to the new-plant dialog.
    /// </summary>
    public virtual void Setup()
    {
        id = 1;
        baseMoney = ConfigManager.Instance.TreeConfig.GetTreeInfoByID(id).Basesun;
        moneyCollect = "0";
        rb = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        money = MathScript.instance.Product(baseMoney, ConfigManager.Instance.CalculatorTreeConfig.GetValueByLevel(gradePlant).Productvalue);
        timeMoney = ConfigManager.Instance.TreeConfig.GetTreeInfoByID(id).Time * ConfigManager.Instance.CalculatorTreeConfig.GetValueByLevel(gradePlant).Time;
        maxMoney = MathScript.instance.Product(baseMoney, ConfigManager.Instance.CalculatorTreeConfig.GetValueByLevel(GameplayManager.Instance.listTree.Count).Productvalue);
        maxTime = ConfigManager.Instance.TreeConfig.GetTreeInfoByID(id).Time * ConfigManager.Instance.CalculatorTreeConfig.GetValueByLevel(GameplayManager.Instance.listTree.Count).Time;
        root.Setup(timeMoney, money);
        // The dialog and the forced save happen only when this grade is above the highest level
        // saved so far.
        if (gradePlant > DataAPIManager.instance.GetMaxLevel())
        {
            DialogManager.Instance.ShowDialog(DialogIndex.uiNew, new NewPlantDialogParam()
            {
                level = gradePlant,
                money = money,
                time = timeMoney,
                maxMoney = maxMoney,
                maxTime = maxTime
            });
            DataAPIManager.instance.ForceSave();
        }
        // FindGameObjectWithTag returns null when no object has the tag, so the GetComponent call
        // then throws.
        sunshineEffect = GameObject.FindGameObjectWithTag("Effect_Sunshine").GetComponent<ParticleSystem>();
        MapsManager.Instance.CheckListPlant();
    }

    /// <summary>
    /// Reads only the first touch and acts only in the Began phase. The collider under the touch
    /// point must be this plant's, and no plant may already be dragging, either globally or on this
    /// instance.
    /// </summary>
    public virtual void ControlWithTouch()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            touchPos = Camera.main.ScreenToWorldPoint(touch.position);
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPos) && !GameplayManager.Instance.plantIsDrag && !isDrag)
                    {
                        // Nothing is flagged as dragging yet. DragNotClick sets the flags 0.11 s
                        // later, while the sorting changes below apply at once.
                        Invoke(nameof(DragNotClick), 0.11f);
                        deltaX = touchPos.x - transform.position.x;
                        deltaY = touchPos.y - transform.position.y;
                        // Stops any Rigidbody2D motion left over, so the plant is still when the
                        // drag starts.
                        rb.velocity = Vector2.zero;
                        GetComponent<SpriteRenderer>().sortingLayerName = "IsDrad";
                        GetComponent<SpriteRenderer>().sortingOrder = 1;
                        GameplayManager.Instance.levelPlant = gradePlant;
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Resets the scale, then sets both the instance and the global drag flags. Each leaf's sprite
    /// moves to the same "IsDrad" sorting layer as the plant, so the leaves draw along with it.
    /// </summary>
    public virtual void DragNotClick()
    {
        if (LockDrag)
            return;
        transform.localScale = new Vector3(1f, 1f, 1f);
        isDrag = true;
        GameplayManager.Instance.plantIsDrag = true;
        foreach (var item in root.leafLocation)
        {
            item.transform.GetChild(0).GetComponentInChildren<SpriteRenderer>().sortingLayerName = "IsDrad";
        }
    }

    /// <summary>
    /// A merge happens only when both grades match. The target plant is pulled 0.4 left and then
    /// back, while this plant moves to 0.4 right of the target and then back. The new plant is
    /// spawned when the target's second tween completes, and both old plants are destroyed at the
    /// end of their own tweens.
    /// </summary>
    public virtual void MergePlant(PlantControl plant)
    {
        int numGrade;
        SetupForMerge(plant.gameObject);

        Transform mergeLocation = null;
        PlantControl newPlant = null;
        if (gradePlant == plant.gradePlant)
        {
            mergeLocation = plant.currentLocation;
            // The grade is captured here for the nested callbacks. The prefab at
            // listTree[numGrade] becomes grade numGrade + 1: two grade-2 plants spawn listTree[2]
            // as grade 3.
            numGrade = gradePlant;
            plant.transform.DOMove(new Vector3(plant.transform.position.x - 0.4f, plant.transform.position.y, 2), 0.2f, snapping: false).OnComplete(() =>
            {
                plant.transform.DOMove(new Vector3(plant.transform.position.x + 0.4f, plant.transform.position.y, 1), 0.2f, snapping: false).OnComplete(() =>
                {
                    newPlant = Instantiate(GameplayManager.Instance.listTree[numGrade], GameplayManager.Instance.transform).GetComponent<PlantControl>();
                    // The spawned plant's collider stays off until its 0.25 s grow and 0.25 s
                    // shrink bounce finishes.
                    newPlant.GetComponent<Collider2D>().enabled = false;
                    newPlant.transform.position = new Vector3(mergeLocation.position.x, mergeLocation.position.y, 0);
                    sunshineEffect.transform.position = new Vector3(newPlant.transform.position.x, newPlant.transform.position.y + 0.5f, 0);
                    sunshineEffect.Play();
                    newPlant.currentLocation = mergeLocation;
                    newPlant.locationID = newPlant.currentLocation.GetComponent<LocationItems>().id;
                    newPlant.gradePlant = numGrade + 1;
                    newPlant.transform.DOScale(new Vector3(1.2f, 1.2f, 1f), 0.25f).OnComplete(() =>
                    {
                        newPlant.transform.DOScale(new Vector3(1f, 1f, 1f), 0.25F).OnComplete(() =>
                        {
                            newPlant.GetComponent<Collider2D>().enabled = true;
                        });
                    });
                    // Setup must run after gradePlant and currentLocation are set, because it
                    // prices the plant by grade.
                    newPlant.Setup();
                    // The merge reward equals the new plant's per-leaf money, doubled if the
                    // ULTRA_MERGE boost was bought.
                    AddMoney(newPlant.money);
                    // The dragged plant's slot is cleared from the save, and the new plant is
                    // saved at the merge location.
                    DataAPIManager.instance.ResetSaveTree(currentLocation.GetComponent<LocationItems>().id);
                    DataAPIManager.instance.SaveTreeInfo(newPlant.currentLocation.GetComponent<LocationItems>().id, newPlant.gradePlant, newPlant.money, true);
                    if (!TutorialManager.Instance.HasDoneTutorial())
                    {
                        TutorialManager.Instance.SetDragDone(true);
                        TutorialManager.Instance.DoNextStep();
                    }
                    DataAPIManager.instance.ForceSave();
                    // Two plants became one, so the owned-tree count goes down once.
                    ShelftManager.instance.MinusTreeOwnNum();

                    AchievementActionManager.Instance.TriggerGetPotAction(newPlant.gradePlant);
                    SimpleSoundManager.Instance.PlayMusic(GameDefine.SOUND_EVENT.merge, false);

                    // On arrival at the star icon, the pooled particle adds experience equal to
                    // the tree Exp times the level Exp factor for the new grade (gradePlant + 1),
                    // saves it, and hides itself.
                    GameObject particle = SimpleResourcesManager.Instance.GetNextObjectFromPool("gain_exp_particle", true);
                    particle.transform.position = this.transform.position;
                    UtilityHandler.MoveDOTweenSpline(particle, TopBar.instance.starImg, 1f, UtilityHandler.Direction_Define.BOTTOM, 1f, Ease.InOutSine, () =>
                    {
                        SimpleSoundManager.Instance.PlayMusic(GameDefine.SOUND_EVENT.collectExp, false);
                        int addExp = DataAPIManager.instance.GetExp();
                        addExp += ConfigManager.Instance.TreeConfig.GetTreeInfoByID(id).Exp * ConfigManager.Instance.CalculatorTreeConfig.GetValueByLevel(gradePlant + 1).Exp;
                        DataAPIManager.instance.SaveExp(addExp);
                        particle.SetActive(false);
                        ZoomBounceAnim anim = new ZoomBounceAnim(TopBar.instance.starImg, 1, 0.5f);
                        anim.DoAnim(TopBar.instance.starImg, 0.2f, false);
                        TopBar.instance.UpdateExp();
                    });
                    // Each plant removes its own per-second income before it is destroyed.
                    plant.root.MinusMoneyPerSecond();
                    plant.DesTroy(plant.gameObject, MapsManager.Instance.ClearList);
                });
            });
            transform.DOMove(new Vector3(plant.transform.position.x + 0.4f, plant.transform.position.y, 2), 0.2f, snapping: false).OnComplete(() =>
            {
                transform.DOMove(new Vector3(transform.position.x - 0.4f, plant.transform.position.y, 1), 0.2f, snapping: false).OnComplete(() =>
                {
                    root.MinusMoneyPerSecond();
                    DesTroy(gameObject, MapsManager.Instance.ClearList);
                });
            });
            // Fires as soon as the merge starts, not after the tweens finish.
            DailyQuestManager.Instance.TriggerAction(GameDefine.Quest_Action.MERGE);
        }
    }
    /// <summary>
    /// Turns off both colliders so neither plant reacts to touches or collisions while animating.
    /// Sorting order 2 draws both above other plants.
    /// </summary>
    private void SetupForMerge(GameObject plant)
    {
        transform.GetComponent<Collider2D>().enabled = false;
        plant.transform.GetComponent<Collider2D>().enabled = false;
        transform.GetComponent<SpriteRenderer>().sortingOrder = 2;
        plant.transform.GetComponent<SpriteRenderer>().sortingOrder = 2;
    }
    /// <summary>
    /// Sends the other plant to this plant's currentLocation. Its collider is off for the 0.25 s
    /// move and comes back on when the move completes.
    /// </summary>
    public virtual void GetOutMyWay(PlantControl plant)
    {
        Rigidbody2D rigid = plant.GetComponent<Rigidbody2D>();
        Collider2D coll = plant.GetComponent<Collider2D>();
        if (coll.enabled)
        {
            coll.enabled = false;
        }

        plant.moveLocation = currentLocation;
        plant.transform.DOMove(new Vector3(plant.moveLocation.position.x, plant.moveLocation.position.y, 0), 0.25f, snapping: false).OnComplete(() =>
        {
            coll.enabled = true;
        });
    }
    /// <summary>
    /// Moves the plant back to its currentLocation at z 0, with its collider off until the 0.25 s
    /// tween completes.
    /// </summary>
    public virtual void HomeComing()
    {
        Collider2D coll = GetComponent<Collider2D>();
        if (coll.enabled)
        {
            coll.enabled = false;
        }
        transform.DOMove(new Vector3(currentLocation.position.x, currentLocation.transform.position.y, 0), 0.25f, snapping: false).OnComplete(() =>
        {
            coll.enabled = true;

        });
    }
    /// <summary>
    /// isShake blocks overlapping shakes. One shake rotates to -10, then to 10, then to 0 degrees,
    /// which takes 0.4 s.
    /// </summary>
    public virtual void ShakePlant()
    {
        if (isShake == false)
        {
            isShake = true;
            transform.DORotate(new Vector3(0, 0, -10), 0.1f).OnComplete(() =>
            {
                transform.DORotate(new Vector3(0, 0, 10), 0.2f).OnComplete(() =>
                {
                    transform.DORotate(new Vector3(0, 0, 0), 0.1f).OnComplete(() =>
                    {
                        isShake = false;
                    });
                });

            });
        }
    }
    /// <summary>
    /// DestroyImmediate removes the object at once, so the callback runs after the object is
    /// already gone.
    /// </summary>
    public virtual void DesTroy(GameObject target, Action callBack)
    {
        DestroyImmediate(target);
        callBack?.Invoke();
    }
    /// <summary>
    /// Adds the tree's click bonus time to every leaf, doubled if MEGA_TAP was bought, then shakes
    /// the plant and plays a tap effect 0.3 above it. The third tap with rain allowed also plays
    /// rain 1.3 above and 0.2 right of the plant.
    /// </summary>
    public virtual void Click()
    {
        bool isBoost = DataAPIManager.instance.GetBoostData((int)GameDefine.BoostID.MEGA_TAP).bought;
        if (isBoost)
        {
            root.AddTimeForLeaf(ConfigManager.Instance.TreeConfig.GetTreeInfoByID(id).Clickbonustime * 2);
        }
        else
        {
            root.AddTimeForLeaf(ConfigManager.Instance.TreeConfig.GetTreeInfoByID(id).Clickbonustime);
        }
        ShakePlant();
        Vector3 screenPos = this.transform.position;
        screenPos.y += 0.3f;
        ParticleSystem tapEffect = SimpleResourcesManager.Instance.GetNextObjectFromPool("tap_effect", true).GetComponent<ParticleSystem>();
        tapEffect.transform.position = screenPos;
        tapEffect.Play();
        clickCount++;
        // Taps 1 and 2 only count. Tap 3 plays the rain, and taps in the following second keep
        // counting until the delayed reset sets the count back to 0.
        if (clickCount == 3 && canHasRain)
        {
            canHasRain = false;
            ParticleSystem rainEffect = SimpleResourcesManager.Instance.GetNextObjectFromPool("rain_effect", true).GetComponent<ParticleSystem>();
            screenPos.y += 1f;
            screenPos.x += 0.2f;
            rainEffect.transform.position = screenPos;
            rainEffect.Play();
            LeanTween.delayedCall(1f, () =>
            {
                clickCount = 0;
                canHasRain = true;
            });
        }

        CheckRuleOffer.Instance.BeginTapOffer();
        // Tutorial step 7 waits for a tap on a plant.
        if (!TutorialManager.Instance.HasDoneTutorial() && TutorialManager.Instance.GetCurrentStep() == 7)
            TutorialManager.Instance.DoNextStep();
    }

    /// <summary>
    /// Adds the amount, doubled if ULTRA_MERGE was bought, to the current total and passes the
    /// result to UpdateMoney. This method never writes allMoney itself.
    /// </summary>
    private void AddMoney(string money)
    {
        bool isBoost = DataAPIManager.instance.GetBoostData((int)GameDefine.BoostID.ULTRA_MERGE).bought;
        string result = GameplayManager.Instance.allMoney;
        if (isBoost)
        {
            result = MathScript.instance.Sum(result, MathScript.instance.Product(money, "2"));
        }
        else
        {
            result = MathScript.instance.Sum(result, money);
        }

        GameplayView.instance.UpdateMoney(result);
    }

    /// <summary>
    /// Refunds 30% of the saved price for this grade: a price of 1000 adds 300. It then clears the
    /// location's plant flag and saved slot, lowers the owned count, removes the plant's per-second
    /// income and destroys the plant.
    /// </summary>
    public virtual void DeletePlant()
    {
        ParticleSystem moneyParticle = SimpleResourcesManager.Instance.GetNextObjectFromPool("buyUsingMoneyParticle", true).GetComponent<ParticleSystem>();
        moneyParticle.Play();
        moneyParticle.transform.position = GameplayView.instance.GetRecycleBin().position;
        LeanTween.delayedCall(0.5f, () =>
        {
            moneyParticle.Stop();
            moneyParticle.gameObject.SetActive(false);
        });
        PriceData priceData = DataAPIManager.instance.GetPriceData(gradePlant);
        var price = priceData.price;
        var deleteSum = MathScript.instance.Product(price.ToString(), "0.3");
        string result = GameplayManager.Instance.allMoney;
        result = MathScript.instance.Sum(result, deleteSum);

        GameplayView.instance.UpdateMoney(result);

        var locationItems = currentLocation.GetComponent<LocationItems>();
        locationItems.havePlant = false;
        DataAPIManager.instance.ResetSaveTree(locationItems.id);
        ShelftManager.instance.MinusTreeOwnNum();
        root.MinusMoneyPerSecond();
        DesTroy(this.gameObject, MapsManager.Instance.ClearList);
    }
}
