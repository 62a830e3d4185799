/*
 * Runs one leaf's grow-and-harvest loop each frame on top of LeafNormal; isDelay pauses it, and
 * the overrides only forward to the base.
 */
using UnityEngine;

public class LeafControl : LeafNormal
{
  private void Awake()
  {
    this.dollar = this.transform.GetChild(0);
    this.root = this.transform.parent.parent.GetComponentInParent<RootManager>();
    this.plant = this.transform.GetComponentInParent<PlantControl>();
  }

  private void Update()
  {
    if (this.isDelay)
      return;
    if (this.time < this.timeLive)
    {
      this.time += Time.deltaTime;
      // The ratio reaches 1 at 80% of timeLive; for example, timeLive 10 gives timeGrowInter 8, so
      // Grow turns on at time 8.
      this.LeafGrowAnim(this.time / this.timeGrowInter);
    }
    else
      this.CollectMoney();
  }

  public override void Setup(int id, float time) => base.Setup(id, time);

  public override void LeafGrowAnim(float time) => base.LeafGrowAnim(time);

  public override void CollectMoney() => base.CollectMoney();

  public override void ClickTime(float time) => base.ClickTime(time);
}
