/*
 * Runs a step-numbered tutorial from a list of twenty callbacks, where each list index is a step
 * number; Awake builds the list. StartTutorial reads the saved step from LocalStatisticsTracker,
 * moves some steps to nearby resume points, and runs that callback after a delay. DoNextStep then
 * increments the shared step, runs the next callback and saves the new step. Callbacks lock UI
 * buttons, call guide methods on gameplay and UI objects, and some advance themselves after a
 * timer. The class also drives the visuals those guides use: a focus mask tweened with DOTween and
 * a pointing hand that shows a touch or a looping drag. Update restarts the merge guide after an
 * abandoned drag.
 */
using DG.Tweening;
using Simple_Utility_Template;
using Services.LeaderBoard;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : Singleton_Template<TutorialManager>
{
    Transform tutorialFocusAreaMask;
    SpriteRenderer tutorialPanel;


    /// <summary>
    /// DoNextStep does nothing until StartTutorial sets this.
    /// </summary>
    bool hasStart = false;



    Transform hand;

    ParticleSystem touchFx;

    /// <summary>
    /// The looping drag sequence, killed before any new drag or touch animation starts.
    /// </summary>
    Sequence lastSeq;

    /// <summary>
    /// Placeholder until StartTutorial loads the saved step; DoNextStep returns early before that,
    /// so this value is never incremented.
    /// </summary>
    int currentTutorialStep = int.MaxValue;

    /// <summary>
    /// The order of the Add calls is the step numbering, so inserting a callback shifts every later
    /// step and the saved step values.
    /// </summary>
    System.Collections.Generic.List<System.Action> tutorialStepCB = new System.Collections.Generic.List<System.Action>();

    Animator handAnimator;

    /// <summary>
    /// Update reads these two flags to hide or restore the hand during the drag guide.
    /// </summary>
    bool isHandDrag = false;
    bool isDragDone = false;
    private void Awake()
    {
        // Callbacks are registered first so that StartTutorial finds a full list.
        SetUpTutorialCallBack();
        tutorialFocusAreaMask = transform.Find("TutorialMask");
        hand = transform.Find("Hand_Touch");
        handAnimator = hand.GetComponent<Animator>();
        touchFx = transform.Find("TouchFx").GetComponent<ParticleSystem>();
        hand.gameObject.SetActive(false);
        tutorialFocusAreaMask.gameObject.SetActive(false);
        touchFx.gameObject.SetActive(false);
        tutorialPanel = GetComponent<SpriteRenderer>();
        tutorialPanel.enabled = false;
        // Keeps this manager's GameObject alive across scene loads.
        DontDestroyOnLoad(this);
    }

    public void StartTutorial()
    {
        gameObject.SetActive(true);
        tutorialPanel.enabled = true;
        tutorialFocusAreaMask.gameObject.SetActive(true);
        transform.position = Vector3.zero;
        // Some saved steps resume elsewhere. Open-box steps 2 and 4 resume at the next pot or drag
        // step, and 9 resumes at the merge step 10. Steps 13 and 14 both act on the visible shovel
        // shop dialog, so 13 goes back to 12 and 14 moves on to 15. Step 17 goes back to 16.
        currentTutorialStep = LocalStatisticsTracker.Instance.Data.playerData.tutorialStep;
        if (currentTutorialStep == 2) currentTutorialStep = 3;
        if (currentTutorialStep == 4) currentTutorialStep = 5;
        if (currentTutorialStep == 9) currentTutorialStep = 10;
        if (currentTutorialStep == 14) currentTutorialStep = 15;
        if (currentTutorialStep == 13) currentTutorialStep = 12;
        if (currentTutorialStep == 17) currentTutorialStep = 16;


        Debug.Log("Current Tutorial Step:" + currentTutorialStep);
        // The saved step must be below the list count of 20, or this indexing throws.
        if (tutorialStepCB.Count > 0)
        {
            // Step 12 locks the gameplay view and top bar buttons before it starts, and waits 1.0s
            // instead of 0.2s.
            if (currentTutorialStep == 12)
            {
                SetLockButtonsOfUI(GameplayView.instance.transform, true);
                SetLockButtonsOfUI(TopBar.instance.transform, true);

                LeanTween.delayedCall(1.0f, () =>
                {
                    tutorialStepCB[currentTutorialStep]();
                });
            }
            else

                LeanTween.delayedCall(0.2f, () =>
            {
                tutorialStepCB[currentTutorialStep]();

            });
        }
        hasStart = true;
    }

    void SetUpTutorialCallBack()
    {//Step 0

        // Step 0 hides the manager while the popup speaks, then shows it again after 3s and
        // advances. Step 15 uses the same pattern.
        tutorialStepCB.Add(() =>
        {

            gameObject.SetActive(false);
            TutorialManager.Instance.SetLockButtonsOfUI(GameplayView.instance.transform, true);
            MCPopupInstance.Instance.ShowAndSpeak("Let's start a new Money Garden!", 2);
            LeanTween.delayedCall(3.0f, () =>
            {
                gameObject.SetActive(true);
                TutorialManager.Instance.DoNextStep();
            });
        });

        //Step 1
        //Step focus pot
        tutorialStepCB.Add(() =>
        {
            GameplayView.instance.FocusButtonCreatePlant(0);
        });

        //Step2
        //Focus chest 
        tutorialStepCB.Add(() =>
        {
            TutorialManager.Instance.SetLockButtonsOfUI(GameplayView.instance.transform, true);
            GameplayManager.Instance.DoGuideOpenBox();
        });

        //Step3
        //Focus pot again
        tutorialStepCB.Add(() =>
        {
            GameplayManager.Instance.SetLockDragAllPlant(true);
            GameplayView.instance.FocusButtonCreatePlant(0);
        });

        //Step4
        //Focus chest 
        tutorialStepCB.Add(() =>
        {
            TutorialManager.Instance.SetLockButtonsOfUI(GameplayView.instance.transform, true);
            GameplayManager.Instance.DoGuideOpenBox();
        });

        //Step5
        //Drag drop
        tutorialStepCB.Add(() =>
        {
            TutorialManager.Instance.SetLockButtonsOfUI(GameplayView.instance.transform, true);
            GameplayManager.Instance.SetLockDragAllPlant(false);
            GameplayView.instance.DoGuideMerge();
            GameplayManager.Instance.DoGuideMerge();
        });

        //Step6
        //Wait Reward Show
        tutorialStepCB.Add(() =>
        {
            // If the uiNew dialog is showing, this step does not advance by itself.
            if (!DialogManager.Instance.IsDialogVisible(DialogIndex.uiNew))
                DoNextStep();
        });

        //Step7
        //Tape to grow
        tutorialStepCB.Add(() =>
        {
            TutorialManager.Instance.SetLockButtonsOfUI(GameplayView.instance.transform, true);
            GameplayManager.Instance.DoGuideTouch(1);
            MCPopupInstance.Instance.ShowAndSpeak("Touch on pot to grow-up your Money Tree!", 0);
        });


        //Step8
        //Send gift
        tutorialStepCB.Add(() =>
        {
            MCPopupInstance.Instance.Hide();
            GameplayManager.Instance.SendGiftBox();
        });

        //Step9
        //Drag again
        tutorialStepCB.Add(() =>
        {
            GameplayManager.Instance.DoGuideOpenBox();
        });


        //Step10
        //Merge again.
        tutorialStepCB.Add(() =>
        {

            GameplayManager.Instance.SetLockDragAllPlant(false);
            GameplayView.instance.DoGuideMerge();
            GameplayManager.Instance.DoGuideMerge();
        });

        //Step11
        //Wait Reward Show
        tutorialStepCB.Add(() =>
        {
            if (!DialogManager.Instance.IsDialogVisible(DialogIndex.uiNew)) DoNextStep();
        });



        //Step12
        //Focus to exchange 
        tutorialStepCB.Add(() =>
        {
            TutorialManager.Instance.SetLockButtonsOfUI(GameplayView.instance.transform, true);
            Debug.Log("DO GUIDE OpenExChange!! ");
            MCPopupInstance.Instance.ShowAndSpeak("Let's buy some Check!", 5);
            TopBar.instance.DoGuideOpenExchange();
        });


        //Step13
        //FOcus btn change

        tutorialStepCB.Add(() =>
        {
            TutorialManager.Instance.SetLockButtonsOfUI(TopBar.instance.transform, true);
            MCPopupInstance.Instance.Hide();

            ((ShopShovelDialog)DialogManager.Instance.GetVisibleDialogById(DialogIndex.uiShop_Shovel)).DoGuideExchange();
        });


        //Step14
        //Focus close button.
        tutorialStepCB.Add(() =>
        {
            // The hand is mirrored for the close-button step, and step 15 restores it.
            hand.GetComponent<SpriteRenderer>().flipX= true;
            ((ShopShovelDialog)DialogManager.Instance.GetVisibleDialogById(DialogIndex.uiShop_Shovel)).DoGuideFocusClose();

        });

        //Step15
        //Explain upgrade card.
        tutorialStepCB.Add(() =>
        {

            hand.GetComponent<SpriteRenderer>().flipX = false;
            gameObject.SetActive(false);
            TutorialManager.Instance.SetLockButtonsOfUI(GameplayView.instance.transform, true);
            MCPopupInstance.Instance.ShowAndSpeak("Use your check to buy Upgrade Card", 2);
            LeanTween.delayedCall(3.0f, () =>
            {
                gameObject.SetActive(true);
                TutorialManager.Instance.DoNextStep();
            });
        });



        //Step16

        //Focus to bonus button.
        tutorialStepCB.Add(() =>
        {
            GameplayView.instance.DoGuideFocusBonus();
        });


        //Step17

        //Buy bonus.
        tutorialStepCB.Add(() =>
        {
            GameplayView.instance.DoGuideBuyBonus();
        });


        //Step18
        //Finish.
        tutorialStepCB.Add(() =>
        {
            // Step 18 hides every tutorial visual, then speaks after 2s and advances to the final
            // step.
            hand.gameObject.SetActive(false);
            tutorialFocusAreaMask.gameObject.SetActive(false);
            touchFx.gameObject.SetActive(false);

            tutorialPanel = GetComponent<SpriteRenderer>();
            tutorialPanel.enabled = false;

            LeanTween.delayedCall(2.0f, () =>
            {
                MCPopupInstance.Instance.ShowAndSpeak("You already to build the <color=\"blue\">Biggest Money Garden</color> in the world!", 3);
                TutorialManager.Instance.DoNextStep();
            });

            GameplayView.instance.recycleBinRect.SetActive(true);
        });

        //Step19
        //Done.
        tutorialStepCB.Add(() =>
        {
            GameplayManager.Instance.DoDoneTutorial();

        });
    }

    public int GetCurrentStep()
    {
        return currentTutorialStep;
    }

    public void DoNextStep()
    {
        // If a callback advances synchronously, as steps 6 and 11 can, the inner call increments
        // the shared field first. The save below then writes the later step. A step past the end
        // of the list is still saved.
        if (!hasStart || LocalStatisticsTracker.Instance.Data.playerData.hasDoneTutorial) return;

        currentTutorialStep++;
        if (currentTutorialStep < tutorialStepCB.Count)
        {
            tutorialStepCB[currentTutorialStep]();
        }

        LocalStatisticsTracker.Instance.Data.playerData.tutorialStep = currentTutorialStep;
        LocalStatisticsTracker.Instance.Save();
    }

    public bool HasDoneTutorial()
    {
        return LocalStatisticsTracker.Instance.Data.playerData.hasDoneTutorial;
    }
    public void FocusUI(RectTransform ui, bool showTouch = true)
    {

        // The mask is placed on the element's world position and bounces from scale 4 down to 1
        // over 0.5s, with the hand and effect hidden meanwhile. When the tween finishes, only the
        // Button component is re-enabled; any DoozyUI button on the same object stays as it was.
        Vector3 uiPos = UtilityHandler.GetWorldPosOfRectTrans(ui);

        tutorialFocusAreaMask.transform.position = uiPos;
        Button btnUI = ui.GetComponent<Button>();

        tutorialFocusAreaMask.localScale = new Vector3(4, 4, 4);
        hand.gameObject.SetActive(false);
        touchFx.gameObject.SetActive(false);
        tutorialFocusAreaMask.DOScale(1.0f, 0.5f).SetEase(Ease.OutBounce).onComplete = () =>
         {
             if(btnUI!=null)
             btnUI.enabled = true;
             if (showTouch)
                 ShowHandTouch(uiPos);

         };
    }

    /// <summary>
    /// Unlike FocusUI, this moves and scales only the mask and leaves the hand and buttons alone.
    /// </summary>
    public void FocusArea(Vector3 position,float scaleArea)
    {
        tutorialFocusAreaMask.transform.position = position;

        // The mask starts 0.5 larger than the target scale and bounces down to scaleArea.
        tutorialFocusAreaMask.localScale = new Vector3(scaleArea+0.5f, scaleArea + 0.5f, scaleArea + 0.5f);
        tutorialFocusAreaMask.DOScale(scaleArea, 0.5f).SetEase(Ease.OutBounce);
    }
    /// <summary>
    /// One loop snaps the hand to from (0.1s), scales it to 1.2 (0.3s) and back to 1.0 (0.3s), then
    /// moves it to `to` (1s). That makes 1.7s per loop, repeated without end (-1) until the next
    /// ShowHandDrag or ShowHandTouch kills it.
    /// </summary>
    public void ShowHandDrag(Vector3 from, Vector3 to)
    {
        isDragDone = false;
        isHandDrag = true;
        hand.localScale = new Vector3(1.2f, 1.2f, 1.0f);
        hand.position = from;
        if (lastSeq != null)
            lastSeq.Kill();

        Sequence handSeq = DOTween.Sequence();
        handSeq.Append(hand.DOMove(from, 0.1f));
        handSeq.Append(hand.DOScale(new Vector3(1.2f, 1.2f, 1.0f), 0.3f).SetEase(Ease.InOutCirc));
        handSeq.Append(hand.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.3f).SetEase(Ease.InOutCirc));
        handSeq.Append(hand.DOMove(to, 1f));
        handSeq.SetLoops(-1);
        lastSeq = handSeq;
        touchFx.transform.position = from;

        hand.gameObject.SetActive(true);
        touchFx.gameObject.SetActive(false);
        touchFx.Play();

        handAnimator.SetTrigger("isDragging");

    }

    /// <summary>
    /// Clearing isHandDrag stops Update from managing the hand. Stopping the effect before Play
    /// restarts its burst from the beginning.
    /// </summary>
    public void ShowHandTouch(Vector3 touchPos, bool showHandTouchFx = true)
    {
        isHandDrag = false;
        if (lastSeq != null)
            lastSeq.Kill();
        hand.gameObject.SetActive(true);
        handAnimator.Play("Hand_Touch");
        hand.transform.position = touchPos;
        touchFx.transform.position = touchPos;
        hand.gameObject.SetActive(true);
        if (showHandTouchFx)
        {
            touchFx.gameObject.SetActive(true);
            touchFx.Stop();
            touchFx.gameObject.SetActive(true);
            touchFx.Play();
        }
        handAnimator.SetTrigger("isTouching");
    }

    /// <summary>
    /// Only the top bar is unlocked here. The completion flag is saved before the score is
    /// submitted, and the submit callback only logs a success.
    /// </summary>
    public void SetComplete()
    {
        TutorialManager.Instance.SetLockButtonsOfUI(TopBar.instance.transform, false);
        LocalStatisticsTracker.Instance.Data.playerData.hasDoneTutorial = true;
        gameObject.SetActive(false);
        LocalStatisticsTracker.Instance.Save();
        AltalixLeaderBoardServices.Instance.SubmitScore(GameDefine.leaderBoardID, DataAPIManager.instance.GetUserID(), GameplayView.instance.maxMoney, DataAPIManager.instance.GetName(),
         (isSubmitSuccess, userData) =>
         {
             if (isSubmitSuccess)
             {
                 Debug.Log("Init score done!!");
             }
         });
        PushNotificationManager.Instance.initNotification();
        PushNotificationManager.Instance.scheduleNotification();
    }

    /// <summary>
    /// Only Buttons on active objects are found, because GetComponentsInChildren skips inactive
    /// children by default. Each match has both its Button and any DoozyUI.UIButton on the same
    /// object toggled.
    /// </summary>
    public void SetLockButtonsOfUI(Transform uiRoot, bool isLock)
    {
        Button[] btnChilds = uiRoot.GetComponentsInChildren<Button>();
        for (int i = 0, size = btnChilds.Length; i < size; i++)
        {
            DoozyUI.UIButton doozyUI = btnChilds[i].GetComponent<DoozyUI.UIButton>();
            if (doozyUI != null)
                doozyUI.enabled = !isLock;
            btnChilds[i].enabled = !isLock;
        }
    }


    /// <summary>
    /// Passing false does nothing; the drag guide stays as it is.
    /// </summary>
    public void SetDragDone(bool isDone)
    {
        if (isDone)
        {
            isHandDrag = false;
            isDragDone = true;
            hand.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// While the drag guide is on, the hand hides while a plant is dragged. If the player drops the
    /// plant before the drag is done, the hand is still inactive here, so the merge guides run
    /// again before the hand reappears.
    /// </summary>
    private void Update()
    {
        if (isHandDrag)
        {
            if (GameplayManager.Instance.plantIsDrag)
                hand.gameObject.SetActive(false);
            else
            {
                if (!hand.gameObject.activeSelf&&!isDragDone)
                {
                    GameplayView.instance.DoGuideMerge();
                    GameplayManager.Instance.DoGuideMerge();
                }
                hand.gameObject.SetActive(true);
            }
        }
    }
}
