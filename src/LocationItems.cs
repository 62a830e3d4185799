/*
 * Represents one pot slot on the shelf, tracking whether a plant sits there and whether it is
 * locked, and showing the matching pot sprite. Setup first clears any plant or box on a locked
 * slot and erases its save, then picks the sprite and offset. Update converts the pointer to world
 * space each frame for the mouse handler and polls touches. On a locked slot, a click or tap on
 * this collider opens the specials dialog with parameter 3, provided no blocking dialog or
 * animation is up and the VIP feature is available.
 */
using Simple_Utility_Template;
using UnityEngine;

public class LocationItems : MonoBehaviour
{
  public int id;

  public bool havePlant;

  public bool isLock;

  private SpriteRenderer potSpaceImg;

  private Vector2 touchPos;

  private Vector2 touchMousePos;

  private void Awake()
  {
    // Requires a child named pot_space holding a SpriteRenderer.
    this.potSpaceImg = this.transform.Find("pot_space").GetComponent<SpriteRenderer>();
    // This offset is provisional; CheckLock replaces it with 0.26 or 0.05 once Setup runs.
    this.SetupPotSpaceLocation();
  }

  public void Setup()
  {
    this.CheckPlant();
    this.CheckLock();
  }

  private void Update()
  {
    // Stored for OnMouseDown, which hit-tests this point against the collider.
    this.touchMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    this.OpenWithTouch();
  }

  private void SetupPotSpaceLocation() => this.potSpaceImg.transform.localPosition = new Vector3(0.0f, 0.08f, -1f);

  private void CheckPlant()
  {
    // Only a locked slot that still claims a plant is cleared; other slots keep their contents and
    // save.
    if (!this.havePlant || !this.isLock)
      return;
    // A copy: ClearList and CheckListPlant rebuild the list while it is walked.
    foreach (Transform trans in MapsManager.Instance.listPlant.ToArray())
    {
      if (trans.tag == "Plant")
      {
        PlantControl plant = trans.GetComponent<PlantControl>();
        if (plant.locationID == this.id)
        {
          // ClearList, which rebuilds listPlant, is handed to DesTroy as the callback.
          plant.DesTroy(plant.gameObject, MapsManager.Instance.ClearList);
          this.havePlant = false;
        }
      }
      else if (trans.tag == "Box")
      {
        BoxControl box = trans.GetComponent<BoxControl>();
        if (box.idLocation == this.id)
        {
          // A box is only hidden, then listPlant is rebuilt from the gameplay children.
          box.gameObject.SetActive(false);
          MapsManager.Instance.CheckListPlant();
          this.havePlant = false;
        }
      }
    }
    // Once the guard passes, this runs even when no plant or box matched this id.
    DataAPIManager.instance.ResetSaveTree(this.id);
  }

  public void CheckLock()
  {
    if (this.isLock)
    {
      // Locked slots use the VIP pot sprite, set higher than the plain pot.
      this.potSpaceImg.sprite = MapsManager.Instance.potVip;
      this.potSpaceImg.transform.localPosition = new Vector3(0.0f, 0.26f, -1f);
    }
    else
    {
      this.potSpaceImg.sprite = MapsManager.Instance.pot;
      this.potSpaceImg.transform.localPosition = new Vector3(0.0f, 0.05f, -1f);
    }
  }

  private void OnMouseDown()
  {
    // The click goes through only on a locked slot, with no listed dialog, highlight or cutscene
    // active, with this collider topmost at the pointer, and with the VIP feature available.
    if (!this.isLock || DialogManager.Instance.IsDialogVisible(DialogIndex.uiSpecials) || DialogManager.Instance.IsDialogVisible(DialogIndex.uiLeaderBoard) || DialogManager.Instance.IsDialogVisible(DialogIndex.uiEarning_Offline) || DialogManager.Instance.IsDialogVisible(DialogIndex.uiGarden_Profile) || DialogManager.Instance.IsDialogVisible(DialogIndex.uiLevel_Up) || DialogManager.Instance.IsDialogVisible(DialogIndex.uiLoading) || DialogManager.Instance.IsDialogVisible(DialogIndex.uiNew) || DialogManager.Instance.IsDialogVisible(DialogIndex.uiPromotion) || DialogManager.Instance.IsDialogVisible(DialogIndex.uiRating) || DialogManager.Instance.IsDialogVisible(DialogIndex.uiShop_Gem) || DialogManager.Instance.IsDialogVisible(DialogIndex.uiShop_Shovel) || DialogManager.Instance.IsDialogVisible(DialogIndex.uiUnlock) || DialogManager.Instance.IsDialogVisible(DialogIndex.uiUpgrade) || HighlightBuyButton.Instance.isAnim || UnlockAnimManager.Instance.isCutScene || !(this.GetComponent<Collider2D>() == Physics2D.OverlapPoint(this.touchMousePos)) || !FeatureUnlockManager.Instance.IsFeatureAvailable(GameDefine.FEATURE_ID.VIP))
      return;
    DialogManager.Instance.ShowDialog(DialogIndex.uiSpecials, new SpeicalDialogParam(3));
  }

  private void OpenWithTouch()
  {
    // Touch path, polled each frame from Update, with the mouse path's guards; only the first touch
    // and only its Began phase count, so one tap opens the dialog once.
    if (!this.isLock || Input.touchCount <= 0 || DialogManager.Instance.IsDialogVisible(DialogIndex.uiSpecials) || DialogManager.Instance.IsDialogVisible(DialogIndex.uiLeaderBoard) || DialogManager.Instance.IsDialogVisible(DialogIndex.uiEarning_Offline) || DialogManager.Instance.IsDialogVisible(DialogIndex.uiGarden_Profile) || DialogManager.Instance.IsDialogVisible(DialogIndex.uiLevel_Up) || DialogManager.Instance.IsDialogVisible(DialogIndex.uiLoading) || DialogManager.Instance.IsDialogVisible(DialogIndex.uiNew) || DialogManager.Instance.IsDialogVisible(DialogIndex.uiPromotion) || DialogManager.Instance.IsDialogVisible(DialogIndex.uiRating) || DialogManager.Instance.IsDialogVisible(DialogIndex.uiShop_Gem) || DialogManager.Instance.IsDialogVisible(DialogIndex.uiShop_Shovel) || DialogManager.Instance.IsDialogVisible(DialogIndex.uiUnlock) || DialogManager.Instance.IsDialogVisible(DialogIndex.uiUpgrade) || HighlightBuyButton.Instance.isAnim || UnlockAnimManager.Instance.isCutScene)
      return;
    Touch touch = Input.GetTouch(0);
    // Each touch is hit-tested at its own position, not at the mouse point stored in Update.
    this.touchPos = Camera.main.ScreenToWorldPoint(touch.position);
    if (touch.phase != UnityEngine.TouchPhase.Began || !(this.GetComponent<Collider2D>() == Physics2D.OverlapPoint(this.touchPos)) || !FeatureUnlockManager.Instance.IsFeatureAvailable(GameDefine.FEATURE_ID.VIP))
      return;
    DialogManager.Instance.ShowDialog(DialogIndex.uiSpecials, new SpeicalDialogParam(3));
  }
}
