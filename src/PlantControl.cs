/*
 * Handles a placed plant's pointer input and visuals on top of PlantNormal. Each frame it tracks
 * the pointer when no blocking dialog or animation is up, and it greys out plants that cannot take
 * the one being dragged. Trigger callbacks record where a dragged plant hovers: a slot, the
 * ground, a same-grade plant to merge with, or the recycle bin. Dragging moves the body under the
 * pointer, and a dialog appearing mid-drag cancels the drag and returns the plant. Release moves
 * the plant to a free unlocked slot, merges it, snaps it back, or treats it as a tap. It then
 * clears the shared drag state and deletes the plant if it was dropped on the bin.
 */
using Simple_Utility_Template;
using System;
using UnityEngine;

public class PlantControl : PlantNormal
{
  private void Update()
  {
    if (!DialogManager.Instance.IsDialogVisible(DialogIndex.uiSpecials) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiLeaderBoard) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiEarning_Offline) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiGarden_Profile) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiLevel_Up) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiLoading) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiNew) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiPromotion) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiRating) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiShop_Gem) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiShop_Shovel) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiUnlock) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiUpgrade) && !HighlightBuyButton.Instance.isAnim && !UnlockAnimManager.Instance.isCutScene)
    {
      // Updated only while input is allowed, so the drag handler keeps the last allowed pointer
      // position.
      this.touchMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
      this.ControlWithTouch();
    }
    if (GameplayManager.Instance.plantIsDrag)
    {
      // While some plant is dragged, a non-dragged plant is dimmed to grey 125 if its grade
      // differs from levelPlant, or if it matches but is at the top grade listTree.Count. The
      // dragged plant and matching plants below the top keep their colour. For example, with
      // levelPlant 3 and 5 trees, grades 1, 2, 4 and 5 dim and grade 3 stays.
      if (this.isDrag || this.gradePlant == GameplayManager.Instance.levelPlant)
      {
        if (this.isDrag || this.gradePlant != GameplayManager.Instance.listTree.Count)
          return;
        this.spriteRenderer.color = new Color32(125, 125, 125, byte.MaxValue);
        // The leaf sprites under each leaf location dim along with the plant.
        foreach (LocationLeafItems locationLeafItems in this.root.leafLocation)
          locationLeafItems.transform.GetChild(0).GetComponentInChildren<SpriteRenderer>().color = new Color32(125, 125, 125, byte.MaxValue);
      }
      else
      {
        this.spriteRenderer.color = new Color32(125, 125, 125, byte.MaxValue);
        foreach (LocationLeafItems leafLocation in this.root.leafLocation)
          leafLocation.transform.GetChild(0).GetComponentInChildren<SpriteRenderer>().color = new Color32(125, 125, 125, byte.MaxValue);
      }
    }
    else
    {
      // Returns early once the plant is white, so the leaves are repainted only on the first frame
      // after a drag ends.
      if (this.spriteRenderer.color == new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue))
        return;
      this.spriteRenderer.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
      foreach (LocationLeafItems leafLocation in this.root.leafLocation)
        leafLocation.transform.GetChild(0).GetComponentInChildren<SpriteRenderer>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
    }
  }

  private void OnTriggerStay2D(Collider2D collision)
  {
    // The last slot overlapped becomes the drop target used on release.
    if (collision.gameObject.tag == "PlantLocation")
      this.nextLocation = collision.transform;
    if (collision.gameObject.tag == "Ground")
      this.isGround = true;
    // Only the dragged plant picks a merge partner, and only one of equal grade.
    if (collision.gameObject.tag == "Plant" && this.gradePlant == collision.GetComponent<PlantControl>().gradePlant && this.isDrag)
    {
      this.plantMerge = collision.GetComponent<PlantControl>();
      this.isMerge = true;
    }
    if (!(collision.gameObject.tag == "RecycleBin"))
      return;
    // Listeners are told the bin is hovered, and isDelete makes the release delete the plant.
    if (PlantNormal.OnDragHandle != null)
      PlantNormal.OnDragHandle(true);
    this.isDelete = true;
  }

  private void OnTriggerExit2D(Collider2D collision)
  {
    // Leaving any plant drops the merge candidate until the next stay event picks one again.
    if (collision.gameObject.tag == "Plant" && this.isDrag)
    {
      this.isMerge = false;
      this.plantMerge = null;
    }
    if (!(collision.gameObject.tag == "RecycleBin"))
      return;
    if (PlantNormal.OnDragHandle != null)
      PlantNormal.OnDragHandle(false);
    this.isDelete = false;
  }

  /// <summary>
  /// These overrides only forward to PlantNormal.
  /// </summary>
  public override void ControlWithTouch() => base.ControlWithTouch();

  public override void Setup() => base.Setup();

  public override void MergePlant(PlantControl plant) => base.MergePlant(plant);

  public override void Click() => base.Click();

  public override void DragNotClick() => base.DragNotClick();

  public override void GetOutMyWay(PlantControl plant) => base.GetOutMyWay(plant);

  public override void HomeComing() => base.HomeComing();

  public override void DeletePlant() => base.DeletePlant();

  public override void DesTroy(GameObject target, Action callBack) => base.DesTroy(target, callBack);

  private void OnMouseDrag()
  {
    if (!DialogManager.Instance.IsDialogVisible(DialogIndex.uiSpecials) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiLeaderBoard) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiEarning_Offline) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiGarden_Profile) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiLevel_Up) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiLoading) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiNew) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiPromotion) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiRating) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiShop_Gem) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiShop_Shovel) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiUnlock) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiUpgrade) && !HighlightBuyButton.Instance.isAnim && !UnlockAnimManager.Instance.isCutScene)
    {
      if (this.isDrag && GameplayManager.Instance.plantIsDrag)
      {
        this.sunshineEffect.Clear();
        // Keeps the plant offset from the pointer by deltaX and deltaY while the rigidbody moves.
        this.rb.MovePosition(new Vector3(this.touchMousePos.x - this.deltaX, this.touchMousePos.y - this.deltaY, 0.0f));
        if (this.nextLocation.GetComponent<LocationItems>().isLock && this.plantMove != null)
          this.plantMove = null;
      }
    }
    else
    {
      // A dialog or animation appearing mid-drag cancels the drag: the plant returns to its slot
      // and the state is reset as on release, including deletion over the bin.
      this.transform.position = new Vector3(this.currentLocation.position.x, this.currentLocation.position.y, 0.0f);
      this.GetComponent<SpriteRenderer>().sortingLayerName = "Plant";
      this.GetComponent<SpriteRenderer>().sortingOrder = 0;
      GameplayManager.Instance.levelPlant = 0;
      // Stops a pending Invoke of DragNotClick from firing after the drag has ended.
      this.CancelInvoke("DragNotClick");
      GameplayManager.Instance.plantIsDrag = false;
      this.isDrag = false;
      foreach (LocationLeafItems leafLocation in this.root.leafLocation)
        leafLocation.transform.GetChild(0).GetComponentInChildren<SpriteRenderer>().sortingLayerName = "Leaf";
      if (!this.isDelete)
        return;
      this.DeletePlant();
    }
  }

  private void OnMouseUp()
  {
    if (!DialogManager.Instance.IsDialogVisible(DialogIndex.uiSpecials) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiLeaderBoard) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiEarning_Offline) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiGarden_Profile) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiLevel_Up) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiLoading) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiNew) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiPromotion) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiRating) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiShop_Gem) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiShop_Shovel) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiUnlock) && !DialogManager.Instance.IsDialogVisible(DialogIndex.uiUpgrade) && !HighlightBuyButton.Instance.isAnim && !UnlockAnimManager.Instance.isCutScene)
    {
      if (GameplayManager.Instance.plantIsDrag && this.isDrag)
      {
        // Locked slots never accept a drop; the plant returns to currentLocation.
        if (!this.nextLocation.GetComponent<LocationItems>().isLock)
        {
          if (!this.nextLocation.GetComponent<LocationItems>().havePlant)
          {
            // For an empty slot, the old slot is freed and its save erased, then the new slot is
            // marked taken and saved with grade and money.
            this.transform.position = new Vector3(this.nextLocation.position.x, this.nextLocation.position.y, 0.0f);
            this.currentLocation.GetComponent<LocationItems>().havePlant = false;
            DataAPIManager.instance.ResetSaveTree(this.currentLocation.GetComponent<LocationItems>().id);
            this.currentLocation = this.nextLocation;
            this.locationID = this.currentLocation.GetComponent<LocationItems>().id;
            this.currentLocation.GetComponent<LocationItems>().havePlant = true;
            DataAPIManager.instance.SaveTreeInfo(this.currentLocation.GetComponent<LocationItems>().id, this.gradePlant, this.money, true);
          }
          else if (this.plantMerge != null && this.gradePlant < GameplayManager.Instance.listTree.Count)
          {
            this.currentLocation.GetComponent<LocationItems>().havePlant = false;
            this.MergePlant(this.plantMerge);
            // The merge offer check starts only after the tutorial is done.
            if (TutorialManager.Instance.HasDoneTutorial())
              CheckRuleOffer.Instance.BeginCheckMergeOffer();
          }
          else
            this.transform.position = new Vector3(this.currentLocation.position.x, this.currentLocation.position.y, 0.0f);
        }
        else
          this.transform.position = new Vector3(this.currentLocation.position.x, this.currentLocation.position.y, 0.0f);
      }
      else
        this.Click();
      // Cleanup shared by every allowed release: sorting is restored, levelPlant is reset to 0,
      // drag flags are cleared and leaf sprites return to the Leaf layer, so other plants stop
      // dimming next frame.
      this.GetComponent<SpriteRenderer>().sortingLayerName = "Plant";
      this.GetComponent<SpriteRenderer>().sortingOrder = 0;
      GameplayManager.Instance.levelPlant = 0;
      this.CancelInvoke("DragNotClick");
      GameplayManager.Instance.plantIsDrag = false;
      this.isDrag = false;
      foreach (LocationLeafItems leafLocation in this.root.leafLocation)
        leafLocation.transform.GetChild(0).GetComponentInChildren<SpriteRenderer>().sortingLayerName = "Leaf";
      // Deletion comes last, after the state is reset, when the plant was released over the bin.
      if (!this.isDelete)
        return;
      this.DeletePlant();
    }
  }
}
