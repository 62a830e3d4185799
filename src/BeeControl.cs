/*
 * Flies one bee along waypoints with a DOTween CatmullRom path, and ends the flight at the last
 * waypoint or when the bee is clicked or tapped. Setup must run first: it copies the points,
 * starts the tween and sets isSetup, which gates Update's path work. Each frame Update polls
 * input, starts the flying sound once, mirrors the sprite toward the next waypoint and checks for
 * the end. Each way of ending kills the tween, stops the sound, clears isSetup and calls
 * BeeManager.EndOfPath.
 */
using DG.Tweening;
using UnityEngine;

public class BeeControl : MonoBehaviour
{
    public Animator beeAnim;

    BeePathData beePath;
    Rigidbody rb;
    private Vector3[] pathPoint;
    /// <summary>
    /// Index into pathPoint of the last waypoint passed; it stays -1 until the tween reaches the
    /// first point.
    /// </summary>
    private int indexWaypoint = -1;
    Tweener beeMove;
    private bool isSetup;
    private Vector3 touchMousePos;
    private Vector3 touchPos;
    private Collider2D coll;
    private bool hasMusicOn;

    private void Awake()
    {
        coll = GetComponent<Collider2D>();
    }
    public void Setup(BeePathData path)
    {
        // A reused bee must not keep the last flight's index, which could equal the new path's
        // last index and end the flight at once.
        indexWaypoint = -1;

        pathPoint = path.lsPoint.ToArray();
        rb = GetComponent<Rigidbody>();

        MoveForwardPath();

        isSetup = true;
        hasMusicOn = false;
        beeAnim.Play(0);
    }
    void Update()
    {
        touchMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        TouchClick();

        bool isTop = UtilityHandler.IsOutSideCameraBound(gameObject, UtilityHandler.Direction_Define.TOP);

        if (isSetup)
        {
            // isTop stays true while the bee is past the top edge of the camera, so the sound
            // starts on the first frame it is not.
            if (!isTop && !hasMusicOn)
            {
                hasMusicOn = true;
                SimpleSoundManager.Instance.PlayMusic(GameDefine.SOUND_EVENT.beeFlying);
            }
            TurnFace();

            // Example: with five points the tween reports waypoint 5 at the end, so index 4 equals
            // Length - 1; clearing isSetup keeps this block from running again.
            if (indexWaypoint == pathPoint.Length - 1)
            {
                beeMove.Kill();
                SimpleSoundManager.Instance.StopMusic(GameDefine.SOUND_EVENT.beeFlying);
                BeeManager.Instance.EndOfPath();
                isSetup = false;
            }
        }

    }

    void MoveForwardPath()
    {
        // The whole path takes 20 seconds under a linear ease, after a 0.5 second delay; 10 is the
        // curve resolution of the CatmullRom path.
        beeMove = transform.DOPath(pathPoint, 20, PathType.CatmullRom, PathMode.TopDown2D, 10).OnWaypointChange((x) =>
        {
            // DOTween counts the start position as waypoint 0, so pathPoint[i] is waypoint i + 1.
            indexWaypoint = x - 1;
        })
        .SetEase(Ease.Linear).SetDelay(0.5f);
    }
    void TurnFace()
    {
        // Skips -1 and the last index, which has no next point to compare with.
        if (indexWaypoint < pathPoint.Length - 1 && indexWaypoint != -1)
        {
            // Going from x=1 to x=4 is a step of 3, so the sprite is mirrored with scale (-0.6,
            // 0.6, 1); a zero or negative step leaves it unmirrored.
            if (pathPoint[indexWaypoint + 1].x - pathPoint[indexWaypoint].x > 0)
            {
                transform.localScale = new Vector3(-0.6f, 0.6f, 1);
            }
            else
            {
                transform.localScale = new Vector3(0.6f, 0.6f, 1);
            }
        }
    }

    private void OnMouseDown()
    {

        // uiPromotion is in this list, so once a click opens it, further clicks are ignored until
        // it closes.
        if (DialogManager.Instance.IsDialogVisible(DialogIndex.uiSpecials)
            || DialogManager.Instance.IsDialogVisible(DialogIndex.uiLeaderBoard)
            || DialogManager.Instance.IsDialogVisible(DialogIndex.uiEarning_Offline)
            || DialogManager.Instance.IsDialogVisible(DialogIndex.uiGarden_Profile)
            || DialogManager.Instance.IsDialogVisible(DialogIndex.uiLevel_Up)
            || DialogManager.Instance.IsDialogVisible(DialogIndex.uiLoading)
            || DialogManager.Instance.IsDialogVisible(DialogIndex.uiNew)
            || DialogManager.Instance.IsDialogVisible(DialogIndex.uiPromotion)
            || DialogManager.Instance.IsDialogVisible(DialogIndex.uiRating)
            || DialogManager.Instance.IsDialogVisible(DialogIndex.uiShop_Gem)
            || DialogManager.Instance.IsDialogVisible(DialogIndex.uiShop_Shovel)
            || DialogManager.Instance.IsDialogVisible(DialogIndex.uiUnlock)
            || DialogManager.Instance.IsDialogVisible(DialogIndex.uiUpgrade)
            || HighlightBuyButton.Instance.isAnim
            || UnlockAnimManager.Instance.isCutScene)
        {
            return;
        }

        // OverlapPoint returns a single collider, so the click counts only when that collider is
        // this bee's own.
        if (this.coll == Physics2D.OverlapPoint(touchMousePos))
        {
            DialogManager.Instance.ShowDialog(DialogIndex.uiPromotion);
            beeMove.Kill();
            SimpleSoundManager.Instance.StopMusic(GameDefine.SOUND_EVENT.beeFlying);
            BeeManager.Instance.EndOfPath();
            isSetup = false;
        }
    }

    void TouchClick()
    {
        if (DialogManager.Instance.IsDialogVisible(DialogIndex.uiSpecials)
            || DialogManager.Instance.IsDialogVisible(DialogIndex.uiLeaderBoard)
            || DialogManager.Instance.IsDialogVisible(DialogIndex.uiEarning_Offline)
            || DialogManager.Instance.IsDialogVisible(DialogIndex.uiGarden_Profile)
            || DialogManager.Instance.IsDialogVisible(DialogIndex.uiLevel_Up)
            || DialogManager.Instance.IsDialogVisible(DialogIndex.uiLoading)
            || DialogManager.Instance.IsDialogVisible(DialogIndex.uiNew)
            || DialogManager.Instance.IsDialogVisible(DialogIndex.uiPromotion)
            || DialogManager.Instance.IsDialogVisible(DialogIndex.uiRating)
            || DialogManager.Instance.IsDialogVisible(DialogIndex.uiShop_Gem)
            || DialogManager.Instance.IsDialogVisible(DialogIndex.uiShop_Shovel)
            || DialogManager.Instance.IsDialogVisible(DialogIndex.uiUnlock)
            || DialogManager.Instance.IsDialogVisible(DialogIndex.uiUpgrade)
            || HighlightBuyButton.Instance.isAnim
            || UnlockAnimManager.Instance.isCutScene)
        {
            return;
        }

        // Only the Began phase of the first touch counts, so a held finger triggers once.
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            touchPos = Camera.main.ScreenToWorldPoint(touch.position);
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    if (this.coll == Physics2D.OverlapPoint(touchPos))
                    {
                        SimpleSoundManager.Instance.PlayMusic(GameDefine.SOUND_EVENT.beeClicking);
                        DialogManager.Instance.ShowDialog(DialogIndex.uiPromotion);
                        beeMove.Kill();
                        SimpleSoundManager.Instance.StopMusic(GameDefine.SOUND_EVENT.beeFlying);
                        BeeManager.Instance.EndOfPath();
                        isSetup = false;
                    }
                    break;
            }
        }
    }
}
