/*
 * Queues highlight cards and plays them one at a time. Setup records each request as a
 * HighlightInfoSave on a child of the sibling Save object and adds it to listSaveInfo, keeping
 * both in the same order. Update starts the front card once nothing is animating and no unlock
 * cutscene runs. HighlightDataBinding.EndAnim then destroys the front child, and CleanList drops
 * the front entry so the next card can start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Simple_Utility_Template;

/// <summary>
/// Data holder on the SaveLevel prefab, with one instance per queued card.
/// </summary>
[System.Serializable]
public class HighlightInfoSave : MonoBehaviour
{
    public int level;
    public string price;
    public long gem;
    public float fillEarning;
    public float fillSpeed;
}

public class HighlightBuyButton : Singleton_Template<HighlightBuyButton>
{
    public HighlightDataBinding dataBinding;

    /// <summary>
    /// True while a card is shown; CheckRuleOffer also treats it as busy and holds back offers.
    /// </summary>
    public bool isAnim = false;

    private int level;

    private Transform gem;
    private Transform money;
    private Transform speed;
    private Transform earning;

    private AutoAlignTextIconGroup moneyText;
    private AutoAlignTextIconGroup gemText;

    private Image icon;
    private Image earningProgress;
    private Image speedProgress;

    private string moneyValue;
    private long gemValue;

    private Transform saveLocation;
    private GameObject saveInfoPrefab;

    public List<HighlightInfoSave> listSaveInfo = new List<HighlightInfoSave>();

    private void Awake()
    {
        gem = transform.Find("gem");
        money = transform.Find("money");
        icon = transform.Find("icon").GetComponent<Image>();
        moneyText = money.GetComponent<AutoAlignTextIconGroup>();
        gemText = gem.GetComponent<AutoAlignTextIconGroup>();
        speed = transform.Find("attributes_speed");
        earning = transform.Find("attributes_earning");
        earningProgress = earning.Find("progress").GetComponent<Image>();
        speedProgress = speed.Find("progress").GetComponent<Image>();

        // The number of children under Save is the queue length as Update sees it. The SaveLevel
        // prefab must carry a HighlightInfoSave.
        saveLocation = transform.parent.Find("Save");
        saveInfoPrefab = Resources.Load("Prefab/SaveLevel", typeof(GameObject)) as GameObject;
    }

    private void Start()
    {
        dataBinding.animator.Play(0);
        moneyText.SetText("0");
    }

    /// <summary>
    /// Adds one card to the back of the queue; nothing is shown here, because Update picks the card
    /// up.
    /// </summary>
    public void Setup(int level, string money, long gem, float fillEarning, float fillSpeed)
    {
        GameObject go = Instantiate(saveInfoPrefab, saveLocation);
        HighlightInfoSave info = go.GetComponent<HighlightInfoSave>();
        info.level = level;
        info.price = money;
        info.gem = gem;
        info.fillEarning = fillEarning;
        info.fillSpeed = fillSpeed;
        listSaveInfo.Add(info);
    }

    private void SetUpHighlight(HighlightInfoSave saveInfo)
    {
        isAnim = true;
        // When Compares returns 1 for the price against "9999999", the shortened FormatNumbers
        // text is shown. Otherwise the full number is shown with group separators, so 1234567
        // reads 1,234,567 in a culture that uses commas.
        if (MathScript.instance.Compares(saveInfo.price, "9999999") == 1)
        {
            moneyText.SetText(MathScript.instance.FormatNumbers(saveInfo.price));
        }
        else
        {
            moneyText.SetText(MathScript.instance.StringToNum(saveInfo.price).ToString("n0"));
        }

        gemText.SetText(saveInfo.gem.ToString("n0"));
        // The sprite name is built from the level, so level 3 gives pot_empty_3.
        icon.sprite = SimpleResourcesManager.Instance.GetSprite("pot_empty_" + saveInfo.level, string.Empty);
        earningProgress.fillAmount = saveInfo.fillEarning;
        speedProgress.fillAmount = saveInfo.fillSpeed;

        GameplayManager.Instance.cutSceneBG.SetActive(true);
        dataBinding.In = true;
    }

    void Update()
    {
        // isAnim keeps the front card from being set up again every frame.
        if(isAnim == false && UnlockAnimManager.Instance.isCutScene == false && saveLocation.childCount > 0)
        {
            SetUpHighlight(listSaveInfo[0]);
        }
    }

    public void DeleteAndClearList(Action callback)
    {
        Destroy(saveLocation.GetChild(0).gameObject);
        if(callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Second half of finishing a card: drops the front entry and clears isAnim. The cut-scene
    /// background stays up while more cards wait.
    /// </summary>
    public void CleanList()
    {
        listSaveInfo.RemoveAt(0);
        isAnim = false;

        if(listSaveInfo.Count > 0)
        {
            GameplayManager.Instance.cutSceneBG.SetActive(true);
        }
        else
        {
            GameplayManager.Instance.cutSceneBG.SetActive(false);
        }
    }
}
