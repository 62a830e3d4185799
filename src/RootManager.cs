/*
 * Manages one plant's leaves and its share of sun income. Setup records the cycle time and
 * per-leaf money, numbers and registers each child of listLeaf, and activates leaves that are
 * missing. It then sets totalMoney to money times the leaf count, adds the plant's per-second rate
 * to the display, and pauses the leaf animators. Update waits for a random 0.1 to 1.5 s delay
 * chosen in Start, then starts the animators, so plants begin at different moments.
 * MinusMoneyPerSecond undoes the per-second addition when the plant is removed.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class RootManager : MonoBehaviour
{
    public LocationLeafItems locationLeaf;
    /// <summary>
    /// One-shot guard for CountMoney. Start sets it to false.
    /// </summary>
    public bool isSaveMoney;

    /// <summary>
    /// Used as a counter in Setup, so the leaves are numbered 1 to n in child order.
    /// </summary>
    [SerializeField]
    private int id;
    [SerializeField]
    private Transform listLeaf;
    public List<LocationLeafItems> leafLocation = new List<LocationLeafItems>();
    private float time;
    private string money;
    private string totalMoney;
    private string totalMoneyPerSec;
    private GameObject leaf;
    private float timeDelay;
    private float timeDelayInter;
    private bool isDelay;
    /// <summary>
    /// Adds the bonus as a percentage of totalMoney, then doubles the sum while boost is on. For
    /// example, 200 with a bonus of 10 gives 220, or 440 with boost.
    /// </summary>
    public string TotalMoney
    {
        get {
            string total = totalMoney;
            string bonus = MathScript.instance.Quotient(MathScript.instance.Product(totalMoney, GameplayManager.Instance.bonus.ToString()), "100");
            if (GameplayManager.Instance.boost)
            {
                total = MathScript.instance.Sum(total, bonus);
                total = MathScript.instance.Product(total, "2");
            }
            else
            {
                total = MathScript.instance.Sum(total, bonus);
            }
            return total; 
        }
        set { totalMoney = value; }
    }

    private void Start()
    {
        isSaveMoney = false;
        isDelay = true;
        timeDelayInter = Random.Range(0.1f, 1.5f);
    }
    public void Setup(float time, string money)
    {
        this.time = time;
        this.money = money;
        id = 0;
        foreach (Transform leafPos in listLeaf)
        {
            id++;

            locationLeaf = leafPos.GetComponent<LocationLeafItems>();
            locationLeaf.id = id;
            leafLocation.Add(locationLeaf);
        }
        MakeLeaf();
        // Counts every registered leaf position, whether or not MakeLeaf activated it.
        totalMoney = MathScript.instance.Product(money, leafLocation.Count.ToString());
        CountMoneyPerSec();
        StopLeafAnim();
    }

    private void Update()
    {
        if (isDelay)
        {
            if (timeDelay< timeDelayInter)
            {
                timeDelay += Time.deltaTime;
            }
            else
            {
                StartLeafAnim();
                isDelay = false;
            }
        }
    }

    /// <summary>
    /// Each leaf location needs a LeafControl on itself or a child, otherwise these calls throw.
    /// </summary>
    private void StopLeafAnim()
    {
        foreach (var locationLeaf in leafLocation)
        {
            locationLeaf.GetComponentInChildren<LeafControl>().dataBinding.animator.enabled = false;
            locationLeaf.GetComponentInChildren<LeafControl>().isDelay = true;
        }
    }

    private void StartLeafAnim()
    {
        foreach (var locationLeaf in leafLocation)
        {
            locationLeaf.GetComponentInChildren<LeafControl>().dataBinding.animator.enabled = true;
            locationLeaf.GetComponentInChildren<LeafControl>().isDelay = false;
        }
    }
    /// <summary>
    /// Starts from the global per-second value, adds totalMoney divided by the cycle time, and
    /// sends the sum to the view. For example, totalMoney 300 and time 10 add 30 per second.
    /// </summary>
    private void CountMoneyPerSec()
    {
        totalMoneyPerSec = GameplayManager.Instance.moneyPerSec;
        string plantMoneyPerSec = MathScript.instance.Quotient(totalMoney, time.ToString());
        totalMoneyPerSec = MathScript.instance.Sum(totalMoneyPerSec, plantMoneyPerSec);
        GameplayView.instance.UpdateSunPerSecond(totalMoneyPerSec);
    }

    public void MinusMoneyPerSecond()
    {
        totalMoneyPerSec = GameplayManager.Instance.moneyPerSec;
        string plantMoneyPerSec = MathScript.instance.Quotient(totalMoney, time.ToString());
        totalMoneyPerSec = MathScript.instance.Subtract(totalMoneyPerSec, plantMoneyPerSec);

        GameplayView.instance.UpdateSunPerSecond(totalMoneyPerSec);
    }
    /// <summary>
    /// For each location without a leaf, activates its first child, sets it up with the location id
    /// and cycle time, and marks the location as having a leaf.
    /// </summary>
    private void MakeLeaf()
    {
        foreach (var locationLeaf in leafLocation)
        {
            
            if (locationLeaf.haveLeaf == false)
            {
                leaf = locationLeaf.transform.GetChild(0).gameObject;
                leaf.SetActive(true);
                leaf.GetComponent<LeafControl>().Setup(locationLeaf.id, time);
                locationLeaf.haveLeaf = true;
            }
        }
    }

    /// <summary>
    /// Forwards the bonus time only to locations that hold a leaf.
    /// </summary>
    public void AddTimeForLeaf(float time)
    {
        foreach (var locationLeaf in leafLocation)
        {
            if (locationLeaf.haveLeaf == true)
            {
                leaf = locationLeaf.transform.GetChild(0).gameObject;
                leaf.GetComponent<LeafControl>().ClickTime(time);
            }
        }
    }

    /// <summary>
    /// Pays out totalMoney once. Later calls do nothing until isSaveMoney is cleared.
    /// </summary>
    public void CountMoney()
    {
        if (!isSaveMoney)
        {
            isSaveMoney = true;
            CollectingMoney(totalMoney);
        }
    }

    /// <summary>
    /// Uses the same bonus and boost formula as TotalMoney, applied to the given amount. The view's
    /// maxMoney grows by the raw amount, without bonus or boost.
    /// </summary>
    public void CollectingMoney(string money)
    {
        string bonus = MathScript.instance.Quotient(MathScript.instance.Product(money, GameplayManager.Instance.bonus.ToString()), "100");
        string result = GameplayManager.Instance.allMoney;
        if (GameplayManager.Instance.boost)
        {
            result = MathScript.instance.Sum(result, MathScript.instance.Product(MathScript.instance.Sum(money, bonus), "2"));
        }
        else
        {
            result = MathScript.instance.Sum(result, MathScript.instance.Sum(money, bonus));
        }
        GameplayView.instance.maxMoney = MathScript.instance.Sum(GameplayView.instance.maxMoney, money);
        GameplayView.instance.UpdateMoney(result);
    }
}
