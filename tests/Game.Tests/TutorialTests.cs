using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The first-run tutorial (job J32), played on a new save from the example's scenes.
[Collection("EngineHost")]
public class TutorialTests : TestData
{
    static int Step => TutorialManager.Instance.GetCurrentStep();
    static Transform Hand => TutorialManager.Instance.transform.Find("Hand_Touch");
    static Button Pot => GameplayView.instance.GetComponentsInChildren<ButtonBuyItems>()[0].GetComponent<Button>();
    static BoxControl Box => GameplayManager.Instance.GetComponentInChildren<BoxControl>();
    static PlantControl[] Plants => GameplayManager.Instance.GetComponentsInChildren<PlantControl>();

    // A finger on a button once the focus has landed: only an enabled one answers.
    static void Press(Transform button)
    {
        Button b = button.GetComponent<Button>();
        EngineHost.RunSeconds(0.5f);
        Assert.True(b.enabled && b.isActiveAndEnabled, button.name + " at step " + Step);
        b.OnPointerClick(new PointerEventData(null));
    }

    static void Touch(Vector3 world)
    {
        Input.SetTouches(new Touch { position = Camera.main.WorldToScreenPoint(world), phase = TouchPhase.Began });
        EngineHost.Run(1);
        Input.SetTouches();
    }

    // A tap on the box under the hand, then its clip to the end.
    static void OpenBox(bool guided = true)
    {
        BoxControl box = Box;
        Assert.True(!guided || Hand.gameObject.activeSelf && Hand.position == box.transform.position);
        Touch(box.transform.position);
        EngineHost.RunSeconds(0.5f);
    }

    // The hand's drag from one plant onto its equal, done by the finger; then the "new" dialog's claim.
    static void Merge(bool guided = true)
    {
        Assert.True(!guided || Hand.gameObject.activeSelf);
        PlantControl from = guided ? Plants.First(p => p.transform.position == Hand.position) : Plants[0];
        PlantControl to = Plants.First(p => p != from && p.gradePlant == from.gradePlant);
        Input.SetTouches(new Touch { position = Camera.main.WorldToScreenPoint(from.transform.position), phase = TouchPhase.Began });
        EngineHost.RunSeconds(0.2f);
        from.SendMessage("OnTriggerStay2D", to.GetComponent<Collider2D>());
        from.SendMessage("OnTriggerStay2D", to.currentLocation.GetComponent<Collider2D>());
        from.SendMessage("OnMouseUp");
        Input.SetTouches();
        Assert.True(EngineHost.RunUntil(() => DialogManager.Instance.IsDialogVisible(DialogIndex.uiNew), 120));
        Press(DialogManager.Instance.GetVisibleDialogById(DialogIndex.uiNew).transform.Find("btn_claim"));
    }

    [Fact]
    public void J32_NewSavePlaysTheTutorialToTheFullGameAndResumesAfterARestart()
    {
        Boot();
        Assert.Equal(0, Step);
        Assert.True(EngineHost.RunUntil(() => Step == 1, 600));

        Press(Pot.transform);
        Assert.Equal(2, Step);
        OpenBox();
        Assert.Equal(3, Step);
        Press(Pot.transform);
        Assert.Equal(4, Step);
        OpenBox();
        Assert.Equal(5, Step);
        Merge();
        Assert.Equal(7, Step);

        PlantControl plant = Assert.Single(Plants);
        Assert.Equal(plant.transform.position, Hand.position);
        EngineHost.RunSeconds(1f);
        Assert.Equal("Touch on pot to grow-up your Money Tree!", Scenes.Label(MCPopupInstance.Instance.transform, "bubble/lblTalk"));
        Touch(plant.transform.position);
        plant.SendMessage("OnMouseUp");
        Assert.Equal(9, Step);

        // Quit while the gift box waits: the next start resumes at the merge that follows it, and
        // the hand shows it once the box has opened.
        Leave();
        Boot();
        Assert.Equal(10, Step);
        EngineHost.RunSeconds(0.5f);
        OpenBox(false);
        Assert.Equal(10, Step);
        Merge();
        Assert.Equal(12, Step);

        Press(TopBar.instance.barShovel.Find("btnAdd"));
        Assert.Equal(13, Step);
        Transform shop = DialogManager.Instance.GetVisibleDialogById(DialogIndex.uiShop_Shovel).transform;
        Press(shop.Find("btn_exchange"));
        Assert.Equal(14, Step);
        // Step 13 hid the guide while it still slid in for step 12: it stays hidden.
        Assert.False(MCPopupInstance.Instance.transform.Find("bubble/lblTalk").gameObject.activeSelf);
        Press(shop.Find("btn_cancel"));
        Assert.Equal(15, Step);
        Assert.True(EngineHost.RunUntil(() => Step == 16, 300));
        Transform tabs = GameplayView.instance.transform.Find("panel_buy/tabs");
        Press(tabs.Find("tab_upgrades"));
        Assert.Equal(17, Step);
        Press(GameplayView.instance.GetComponentsInChildren<ButtonBuyBonusItems>()[0].transform);
        Assert.True(EngineHost.RunUntil(() => TutorialManager.Instance.HasDoneTutorial(), 600), "step " + Step);

        Assert.False(TutorialManager.Instance.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("ALLOW_NOTIFICATION"));
        Assert.True(GameplayView.instance.GetRecycleBin().gameObject.activeSelf);
        Assert.True(tabs.parent.Find("panel_pot").gameObject.activeSelf);
        Assert.True(TopBar.instance.barShovel.Find("btnAdd").GetComponent<Button>().enabled);
        // The full game: a random box drops after its 30 s, and the pot sells again once the leaves paid for it.
        Assert.Empty(GameplayManager.Instance.GetComponentsInChildren<BoxControl>());
        EngineHost.RunSeconds(30.5f);
        Assert.Single(GameplayManager.Instance.GetComponentsInChildren<BoxControl>());
        Press(Pot.transform);
        Assert.Equal(2, GameplayManager.Instance.GetComponentsInChildren<BoxControl>().Length);
    }
}
