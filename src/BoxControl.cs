/*
 * Adds input, ground contact and level-up wiring to BoxNormal. Each frame it samples the cursor
 * and polls touches, and a click or tap on its own collider opens the box. Contacts with objects
 * tagged "Ground" set isGround. Its overrides only pass through to BoxNormal.
 */
using UnityEngine;

public class BoxControl : BoxNormal
{
    private void Awake()
    {
        // BoxNormal.Setup assigns to boxImg.sprite, so this must run before Setup.
        boxImg = GetComponentInChildren<SpriteRenderer>();
    }
    // Only a box on the map listens for the level-up; an opened, pooled or destroyed one does not.
    private void OnEnable()
    {
        LevelUpDialog.OnOpenLevelUpHandle += OpenBox;
    }
    private void OnDisable()
    {
        LevelUpDialog.OnOpenLevelUpHandle -= OpenBox;
    }
    private void Update()
    {
        touchMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        OpenWithTouch();
    }
    private void OnMouseDown()
    {
        // OverlapPoint returns one collider, so the click counts only when the collider it finds
        // is this box's own.
        if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchMousePos))
        {
            OpenBox();
        }
    }
    public override void Setup(int level, bool isDrop, bool isBoost)
    {
        base.Setup(level, isDrop, isBoost);
    }
    public override void OnShow(Transform location)
    {
        base.OnShow(location);
    }
    public override void OpenBox()
    {
        base.OpenBox();
    }
    public override void OpenWithTouch()
    {
        base.OpenWithTouch();
    }
    public override void OpenBoxAfterAnim()
    {
        base.OpenBoxAfterAnim();
    }

    public override void SetSprite(bool isDrop, bool isBoost)
    {
        base.SetSprite(isDrop, isBoost);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Ground")
        {
            isGround = true;
        }
    }
    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Ground")
        {
            isGround = false;
        }
    }
}
