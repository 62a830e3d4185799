/*
 * Base behaviour for a leaf that grows over a set lifetime and pays out when harvested. Setup
 * fixes the lifetime and hides the coin child, and LeafGrowAnim feeds growth progress to the
 * animator. CollectMoney resets the timer and replays the harvest animation. It then either flies
 * a pooled coin out with sound and a floating amount, or counts money at once when the specials or
 * leaderboard dialog is open. Subclasses advance the timer, and ClickTime speeds it up.
 */
using System;
using Simple_Utility_Template;
using UnityEngine;

public class LeafNormal : MonoBehaviour
{
  public LeafDataBinding dataBinding;
  protected float timeGrowInter;
  protected float timeLive;
  protected float time;
  protected int id;
  protected RootManager root;
  private GameObject collectionObj;
  protected Transform dollar;
  protected PlantControl plant;
  public bool isDelay;

  public virtual void Setup(int id, float time)
  {
    this.id = id;
    this.timeLive = time;
    // Growth completes at 80% of the lifetime, so the last 20% shows the grown pose before
    // harvest.
    this.timeGrowInter = this.timeLive * 0.8f;
    this.dollar.localScale = new Vector3(0.0f, 0.0f, 0.0f);
  }

  public virtual void LeafGrowAnim(float time)
  {
    // At a ratio of 1 or more the float stops updating and the Grow bool takes over.
    if (time >= 1.0f)
    {
      this.dataBinding.Again = false;
      this.dataBinding.Grow = true;
    }
    else
      this.dataBinding.TimeGrow = time;
  }

  public virtual void CollectMoney()
  {
    this.time = 0.0f;
    this.dataBinding.TimeGrow = this.time;
    this.dataBinding.Grow = false;
    this.dollar.gameObject.SetActive(false);
    this.root.isSaveMoney = false;
    if (this.gameObject != null)
    {
      this.dollar.gameObject.SetActive(true);
      this.dataBinding.Harvest = true;
      // Harvest is set and cleared in the same frame, then Again restarts growth.
      this.ResetAnim();
    }
    if (!DialogManager.Instance.IsDialogVisible(DialogIndex.uiSpecials) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiLeaderBoard))
      this.DoCollectionAnim(this.dollar);
    else
      this.root.CountMoney();
  }

  private void DoCollectionAnim(Transform origin)
  {
    this.collectionObj = SimpleResourcesManager.Instance.GetNextObjectFromPool("collectObject", true);
    this.collectionObj.transform.position = origin.position;
    this.collectionObj.transform.localRotation = origin.localRotation;
    int direction = 1;
    // The coin flies toward -1 when it sits left of the plant, otherwise toward +1.
    if (this.dollar.transform.position.x < this.plant.transform.position.x)
      direction = -1;
    // Enum.Parse throws if no moneyDrop member matches this id.
    GameDefine.SOUND_EVENT type = (GameDefine.SOUND_EVENT) Enum.Parse(typeof (GameDefine.SOUND_EVENT), string.Format("moneyDrop{0}", this.id));
    SimpleSoundManager.Instance.PlayMusic(type, true);
    this.collectionObj.GetComponent<CollectingObject>().Setup(direction, () =>
    {
        this.root.CountMoney();
        SimpleSoundManager.Instance.PlayMusic(GameDefine.SOUND_EVENT.collectMoney, false);
    });
    string str = string.Empty;
    if (MathScript.instance.Compares(this.root.TotalMoney, "9999") == 1)
      str = "+<sprite>earning_production_icon</sprite> " + MathScript.instance.FormatNumbers(this.root.TotalMoney);
    else
      str = $"+<sprite>earning_production_icon</sprite> {MathScript.instance.StringToNum(this.root.TotalMoney):n0}";
    TextNotify.Instance.ShowTextNotify(str, this.plant.transform.position + new Vector3(0.0f, 0.0f), "#2a960f");
  }

  /// <summary>
  /// Adds a percentage of this frame's delta: time 50 with deltaTime 0.02 adds 0.01 seconds.
  /// </summary>
  public virtual void ClickTime(float time) => this.time += Time.deltaTime * time / 100f;

  private void ResetAnim()
  {
    this.dataBinding.Harvest = false;
    this.dataBinding.Again = true;
  }
}
