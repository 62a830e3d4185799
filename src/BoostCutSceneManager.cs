/*
 * Plays the boost cut scene: BoostActive and ShowCutScene show the shared background, start the
 * boost effect and set the animator's Move, and ShowCutScene first puts the given sprite in img1
 * at its native size. Two seconds later EndCutscene sets End and stops the effect. ReturnNewAnim
 * then sets Again and hides the background.
 */
using UnityEngine;
using UnityEngine.UI;
using Simple_Utility_Template;

public class BoostCutSceneManager : Singleton_Template<BoostCutSceneManager>
{
    [SerializeField] private CutSceneDataBinding dataBinding;
    [SerializeField] private Image img1;
    private Sprite img1Sprite;
    private Sprite img2Sprite;
    private Sprite textImg;
    private Sprite boostImg;
    private SpriteRenderer textRender;
    private SpriteRenderer boostRender;

    private void Start()
    {
        dataBinding.animator.Play(0);
    }

    public void BoostActive(BOOST_CONFIGData cf)
    {
        GameplayManager.Instance.cutSceneBG.SetActive(true);
        GameplayManager.Instance.boostEffect.Play();
        dataBinding.Move = true;
        // Invoke finds EndCutscene by its name string, so renaming that method would leave the cut
        // scene without an end.
        Invoke("EndCutscene", 2f);
    }

    public void ShowCutScene(Sprite img)
    {

        img1.sprite = img;
        img1.SetNativeSize();

        GameplayManager.Instance.cutSceneBG.SetActive(true);
        GameplayManager.Instance.boostEffect.Play();
        dataBinding.Move = true;
        Invoke("EndCutscene", 2f);
    }

    void EndCutscene()
    {
        dataBinding.End = true;
        GameplayManager.Instance.boostEffect.Stop();
    }

    public void ReturnNewAnim()
    {
        dataBinding.Again = true;
        GameplayManager.Instance.cutSceneBG.SetActive(false);
    }
}
