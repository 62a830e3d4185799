/*
 * Base for a box placed at a map location that opens on a tap or on a timer. Setup picks the
 * auto-open delay and the sprite, and must come before OnShow, which claims the location and
 * schedules OpenBox. OpenBox starts the open animation and cancels the timer. OpenBoxAfterAnim
 * then hides and detaches the box, refreshes the map's plant list and raises OnOpenBoxHandle with
 * the level and location. ForceOpen does the same without the animation.
 */
using UnityEngine;

public class BoxNormal : MonoBehaviour
{
    public int idLocation;
    public static event OpenBoxHandle OnOpenBoxHandle;

    protected int level;

    protected Vector2 touchPos;
    protected Vector2 touchMousePos;
    public Transform locationCreate;

    protected SpriteRenderer boxImg;

    protected bool isGround;

    [SerializeField] float timeAutoOpen;
    [SerializeField] private BoxDatabinding dataBinding;

    private Sprite boxSprite;

    #region Public api
    public virtual void Setup(int level, bool isDrop, bool isBoost)
    {
        // Drop or boost boxes wait 30 seconds before opening themselves, and other boxes wait 10.
        if (isDrop || isBoost)
        {
            timeAutoOpen = 30;
        }
        else
        {
            timeAutoOpen = 10;
        }
        this.level = level;
        SetSprite(isDrop, isBoost);
        boxImg.sprite = boxSprite;
    }
    public virtual void OnShow(Transform location)
    {
        idLocation = location.GetComponent<LocationItems>().id;
        CheckRuleOffer.Instance.isPlantCreate = true;
        locationCreate = location;
        locationCreate.GetComponent<LocationItems>().havePlant = true;

        // Uses the delay chosen in Setup; before Setup runs, it holds the serialized value.
        Invoke("OpenBox", timeAutoOpen);
    }
    #endregion


    public virtual void SetSprite(bool isDrop, bool isBoost){
        // A plain box gets icon_box_1, a drop-only box gets icon_box_0, and any boost box, with or
        // without drop, gets icon_box_2.
        if (!isDrop && !isBoost){
            boxSprite = SimpleResourcesManager.Instance.GetSprite("icon_box_1");
        }else if(isDrop && !isBoost){
            boxSprite = SimpleResourcesManager.Instance.GetSprite("icon_box_0");
        }else{
            boxSprite = SimpleResourcesManager.Instance.GetSprite("icon_box_2");
        }
    }

    public void SetLevel(int level){
        this.level = level;
    }

    public virtual void OpenBox(){
        dataBinding.Open = true;
        SimpleSoundManager.Instance.PlayMusic(GameDefine.SOUND_EVENT.openBox);
        // Cancels the pending auto-open, so the timer does not open a tapped box a second time.
        CancelInvoke("OpenBox");
    }

    public virtual void OpenBoxAfterAnim()
    {
        gameObject.SetActive(false);
        transform.SetParent(null);
        MapsManager.Instance.CheckListPlant();
        if (OnOpenBoxHandle != null)
            OnOpenBoxHandle(level, locationCreate);
    }

    public virtual void OpenWithTouch(){
        if (Input.touchCount > 0){
            Touch touch = Input.GetTouch(0);
            touchPos = Camera.main.ScreenToWorldPoint(touch.position);
            switch (touch.phase){
                case TouchPhase.Began:
                    if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPos)){
                        OpenBox();
                    }
                    break;
            }
        }
    }
    public void ForceOpen()
    {
        if (OnOpenBoxHandle != null)
            OnOpenBoxHandle(level, locationCreate);
        transform.SetParent(null);
        MapsManager.Instance.CheckListPlant();
        gameObject.SetActive(false);
    }
}

