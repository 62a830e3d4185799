/*
 * Plays the feature-unlock cut scene for a list of feature IDs. SetUp raises isCutScene, shows the
 * shared background and sets the animator's In. UnlockAnim and EndAnim set the later bools.
 * AgainAnim lifts the block, hides the background, opens uiUnlock with the stored list and sets
 * Again.
 */
using System.Collections.Generic;
using UnityEngine;
using Simple_Utility_Template;

public class UnlockAnimManager : Singleton_Template<UnlockAnimManager>
{
    private List<GameDefine.FEATURE_ID> listFeatureUnlock;
    [SerializeField]
    private UnlockDatabinding databinding;

    public bool isCutScene;

    private void Start()
    {
        databinding.animator.Play(0);
    }

    public void SetUp(List<GameDefine.FEATURE_ID> listID)
    {
        // isCutScene blocks plant, slot and bee taps, highlights and offers until AgainAnim.
        isCutScene = true;
        listFeatureUnlock = listID;
        GameplayManager.Instance.cutSceneBG.SetActive(true);
        ActiveAnim();
    }

    public void ActiveAnim()
    {
        databinding.In = true;
    }

    public void UnlockAnim()
    {
        databinding.Unlock = true;
        // The unlock sound starts together with the Unlock state.
        SimpleSoundManager.Instance.PlayMusic(GameDefine.SOUND_EVENT.unlockFeature);
    }

    public void EndAnim()
    {
        databinding.End = true;
    }

    public void AgainAnim()
    {
        isCutScene = false;
        GameplayManager.Instance.cutSceneBG.SetActive(false);
        UnlockDialogParam param = new UnlockDialogParam()
        {
            listUnlockID = listFeatureUnlock,
        };
        DialogManager.Instance.ShowDialog(DialogIndex.uiUnlock, param);
        databinding.Again = true;
    }
}
