/*
 * Each test boots the example's scenes on a new save, optionally ends the session, edits the save
 * through a DataController and boots again, then plays one step of the garden loop. Buttons are
 * pressed by invoking onClick directly, touches come from Input.SetTouches with trigger and mouse
 * messages sent by SendMessage, and time moves only through EngineHost.Run and RunSeconds. Results
 * are read back from live singletons: labels on GameplayView, the BoxControl and PlantControl
 * components under GameplayManager, and the tree records DataAPIManager holds.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The garden's core loop (jobs J2-J11), booted from the example's scenes.
[Collection("EngineHost")]
public class GardenTests : TestData
{
    // Boots on a new save; with tutorialDone or an edit, quits, edits the save and boots again.
    void Start(bool tutorialDone = false, Action<DataController> edit = null)
    {
        Boot();
        if (!tutorialDone && edit == null) return;
        // The tutorial flag is set on the live statistics, not on the DataController, before
        // Restart ends the session.
        LocalStatisticsTracker.Instance.Data.playerData.hasDoneTutorial = tutorialDone;
        Restart(edit);
    }

    // A restart with no time away unless the edit sets one.
    void Restart(Action<DataController> edit = null)
    {
        Leave();
        var save = new DataController();
        save.InitData();
        // Written before the edit runs, so an edit such as J10's can replace this zero with its
        // own time away.
        save.SaveTimeOff(0);
        edit?.Invoke(save);
        // Written after the edit and before Boot, so the new session loads the edited save.
        save.SaveLocalData();
        Boot();
    }

    static string Money => Scenes.Label(GameplayView.instance.transform, "profits/lblMoney");
    static string Income => Scenes.Label(GameplayView.instance.transform, "profits/lblMoneyPerSecond");
    static ButtonBuyItems[] Pots => GameplayView.instance.GetComponentsInChildren<ButtonBuyItems>();
    static BoxControl[] Boxes => GameplayManager.Instance.GetComponentsInChildren<BoxControl>();
    internal static PlantControl[] Plants => GameplayManager.Instance.GetComponentsInChildren<PlantControl>();
    /// <summary>
    /// Linq's First throws when no shelf location has this id.
    /// </summary>
    internal static Collider2D Slot(int id) => ShelftManager.instance.listLocation.First(l => l.id == id).GetComponent<Collider2D>();
    /// <summary>
    /// List.Find gives the default TreeData when no record has this id.
    /// </summary>
    static TreeData Saved(int id) => DataAPIManager.instance.GetTreeData().Find(t => t.id == id);

    internal static void Plant(DataController save, int id, int level)
    {
        // Used inside Start's edit, so the plant appears once the save is booted.
        save.AddTreeSaveInfo(id, level, "0", true, null);
        save.SaveTreeOwn(save.GetTreeOwn() + 1);
    }

    // The box opens on its timer, at the end of its clip.
    static void Open() => EngineHost.RunSeconds(10.6f);

    // A touch on the plant held past the drag delay, the triggers it meets, then the release.
    internal static void Drag(PlantControl plant, params Collider2D[] over)
    {
        Input.SetTouches(new Touch { position = Camera.main.WorldToScreenPoint(plant.transform.position), phase = TouchPhase.Began });
        EngineHost.RunSeconds(0.2f);
        // One OnTriggerStay2D per collider, in the order given, with no frame run between them.
        foreach (var collider in over) plant.SendMessage("OnTriggerStay2D", collider);
        plant.SendMessage("OnMouseUp");
        // No arguments clears the touches, so later frames see the finger lifted.
        Input.SetTouches();
    }

    [Fact]
    public void J2_LeavesPayIncomeOverACycleWithTheBonus()
    {
        Start(edit: s => { Plant(s, 1, 1); s.SaveMoney("0"); s.SaveBonusProduct(50); });
        Assert.Equal("1/s", Income);
        // Three leaves of 2 each after a 5 s cycle, the start delay and the coin's flight, plus 50%.
        EngineHost.RunSeconds(8f);
        // Three leaves of 2 make 6, and the 50% bonus lifts that to 9.
        Assert.Equal("9", Money);
    }

    [Fact]
    public void J3_PotBoughtWithMoneyLandsABoxAndRaisesThePrice()
    {
        Start();
        ButtonBuyItems pot = Pots[0];
        Assert.True(pot.isMoney);
        pot.GetComponent<Button>().onClick.Invoke();
        EngineHost.Run(1);
        // Starting from 60, one purchase leaves 40, so the first price is 20, and the next price
        // shows 40.
        Assert.Equal("40", Money);
        Assert.Single(Boxes);
        Assert.Equal("40", Scenes.Label(pot.transform, "price/lblPrice"));
        Assert.Equal("40", DataAPIManager.instance.GetPriceData(1).price);
        // The slot's record holds a box, not yet a tree.
        Assert.False(Saved(Boxes[0].idLocation).isTree);

        // The first of these clicks pays the raised price of 40 and leaves 0; the second is
        // already refused, so two boxes stand.
        pot.GetComponent<Button>().onClick.Invoke();
        pot.GetComponent<Button>().onClick.Invoke();
        Assert.Equal("0", Money);
        Assert.Equal(2, Boxes.Length);

        // Too little money: refused.
        pot.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(2, Boxes.Length);

        // Six slots on the first shelf map: a seventh pot finds none.
        GameplayView.instance.UpdateMoney("100000");
        for (int i = 0; i < 4; i++) pot.GetComponent<Button>().onClick.Invoke();
        // Read after the sixth box, so the seventh, refused click is shown to cost nothing.
        string money = Money;
        pot.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(6, Boxes.Length);
        Assert.Equal(money, Money);
        Assert.Equal("Not enough space!", Scenes.Label(TextNotify.Instance.transform, "text_notify"));
    }

    [Fact]
    public void J3_PotBelowItsMoneyLevelCostsItsGemPrice()
    {
        Start(edit: s => { s.SaveMaxLevel(3); s.SaveDiamon(20); });
        ButtonBuyItems pot = Pots[2];
        Assert.False(pot.isMoney || pot.isAdsBuy);
        pot.GetComponent<Button>().onClick.Invoke();
        // 20 gems less the 15 paid leave 5, too few for a second purchase.
        Assert.Equal(5, DataAPIManager.instance.GetDiamon());
        Assert.Single(Boxes);
        pot.GetComponent<Button>().onClick.Invoke();
        Assert.Single(Boxes);
        // The refused gem purchase opens the confirm dialog instead of buying.
        Assert.True(DialogManager.Instance.IsDialogVisible(DialogIndex.uiConfirm));
    }

    [Fact]
    public void J4_OpenedBoxGivesItsPlant()
    {
        Start(edit: s => s.SaveLevel(2));
        Pots[0].GetComponent<Button>().onClick.Invoke();
        // Read before Open, since the box is gone once it has opened.
        int slot = Boxes[0].idLocation;
        Open();
        PlantControl plant = Assert.Single(Plants);
        Assert.Equal(1, plant.gradePlant);
        Assert.Equal(slot, plant.locationID);
        Assert.Empty(Boxes);
        Assert.Contains(plant.transform, MapsManager.Instance.listPlant);
        // The slot's record now marks a tree, where before it held a box.
        Assert.True(Saved(slot).isTree);
        Assert.Equal(1, LocalStatisticsTracker.Instance.Data.achievementData.GetAchievementData(GameDefine.Achievement_Action.GET_POT_LV1).actionCount);
        Assert.Equal("1/s", Income);
    }

    [Fact]
    public void J5_TwoEqualPlantsMergeIntoTheNext()
    {
        Start(edit: s => { Plant(s, 1, 1); Plant(s, 2, 1); s.SaveLevel(2); s.SaveMoney("0"); });
        PlantControl from = Plants.First(p => p.locationID == 1), to = Plants.First(p => p.locationID == 2);
        // The dragged plant meets the other plant's trigger and then the slot it stands on.
        Drag(from, to.GetComponent<Collider2D>(), Slot(2));
        EngineHost.RunSeconds(2f);
        PlantControl merged = Assert.Single(Plants);
        Assert.Equal(2, merged.gradePlant);
        Assert.Equal(2, merged.locationID);
        Assert.Equal("6", Money);
        Assert.Equal(2, DataAPIManager.instance.GetExp());
        Assert.Equal(1, LocalStatisticsTracker.Instance.Data.achievementData.GetAchievementData(GameDefine.Achievement_Action.GET_POT_LV2).actionCount);
        // A level of 0 is how the save marks slot 1 as emptied by the merge.
        Assert.True(Saved(2).isTree && Saved(2).level == 2 && Saved(1).level == 0);
        Assert.Equal("3/s", Income);
    }

    [Fact]
    public void J6_PlantMovedTappedAndSold()
    {
        Start(true, s => { Plant(s, 1, 1); s.SaveMoney("0"); });
        PlantControl plant = Assert.Single(Plants);
        Drag(plant, Slot(3));
        Assert.Equal(3, plant.locationID);
        Assert.Equal(Slot(3).transform.position.x, plant.transform.position.x);
        Assert.True(Saved(3).isTree && Saved(1).level == 0);

        // A tap: the touch is released after a single frame instead of the 0.2 s hold that Drag
        // uses.
        Input.SetTouches(new Touch { position = Camera.main.WorldToScreenPoint(plant.transform.position), phase = TouchPhase.Began });
        EngineHost.Run(1);
        plant.SendMessage("OnMouseUp");
        Input.SetTouches();
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<ParticleSystem>(), p => p.name.StartsWith("tap_effect") && p.isPlaying);

        Drag(plant, GameplayView.instance.GetRecycleBin().GetComponent<Collider2D>());
        EngineHost.Run(1);
        Assert.Empty(Plants);
        // Selling the level-1 plant raises money from 0 to 6, and income falls to 0/s with no
        // plant left.
        Assert.Equal("6", Money);
        Assert.Equal(0, Saved(3).level);
        Assert.Equal("0/s", Income);
    }

    [Fact]
    public void J7_NewLevelOpensNewDialogAndItsClaimAddsThePot()
    {
        // Level 2 with the tree flag false, so slot 1 starts with a box for a level-2 plant,
        // beyond the single pot on sale.
        Start(edit: s => { s.AddTreeSaveInfo(1, 2, "0", false, null); s.SaveTreeOwn(1); });
        Assert.Single(Pots);
        Assert.Single(Boxes);
        Open();
        Assert.True(DialogManager.Instance.IsDialogVisible(DialogIndex.uiNew));
        DialogManager.Instance.GetVisibleDialogById(DialogIndex.uiNew).transform.Find("btn_claim").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(2, Pots.Length);
        Assert.Equal("Level 2", Scenes.Label(Pots[1].transform, "lblLevel"));
        Assert.Equal(2, DataAPIManager.instance.GetMaxLevel());
    }

    [Fact]
    public void J8_RandomBoxDropsWhilePlaying()
    {
        Start(true);
        // Checked on both sides of 30 s: nothing after 29 s, one box by 30.1 s.
        EngineHost.RunSeconds(29f);
        Assert.Empty(Boxes);
        EngineHost.RunSeconds(1.1f);
        Assert.Single(Boxes);

        // Stopped, no other box drops; the dropped one opens by itself after 30 s.
        GameplayManager.Instance.StopRandomBox();
        EngineHost.RunSeconds(31f);
        // Zero boxes and one plant: the dropped box opened into a plant and none replaced it.
        Assert.Equal((0, 1), (Boxes.Length, Plants.Length));
    }

    [Fact]
    public void J9_MoneyPlantsBoxesAndPricesSurviveARestart()
    {
        Start();
        Pots[0].GetComponent<Button>().onClick.Invoke();
        Open();
        int plantSlot = Plants[0].locationID;
        Pots[0].GetComponent<Button>().onClick.Invoke();
        int boxSlot = Boxes[0].idLocation;
        Restart();
        // From 60, the purchases of 20 and 40 leave 0, and it stays 0 across the restart with no
        // time away.
        Assert.Equal("0", Money);
        Assert.Equal(plantSlot, Assert.Single(Plants).locationID);
        Assert.Equal(boxSlot, Assert.Single(Boxes).idLocation);
        EngineHost.Run(1);
        Assert.Equal("60", Scenes.Label(Pots[0].transform, "price/lblPrice"));
        // The stored rate 1.2 is displayed on the label as 1/s.
        Assert.Equal("1.2", GameplayManager.Instance.moneyPerSec);
        Assert.Equal("1/s", Income);
    }

    [Fact]
    public void J10_OfflineDialogPaysTheTimeAway()
    {
        // An hour before now, in local time; the edit stores it both as ticks and as an
        // invariant-culture string, and its time off replaces Restart's zero.
        DateTime left = DateTime.Now.AddHours(-1);
        Start(true, s =>
        {
            Plant(s, 1, 1);
            s.SaveMoney("0");
            s.SaveSunPerSecond("1.2");
            s.SaveTimeOff((ulong)left.Ticks);
            s.SaveDateOff(left.ToString(System.Globalization.CultureInfo.InvariantCulture));
        });
        BaseDialog dialog = DialogManager.Instance.GetVisibleDialogById(DialogIndex.uiEarning_Offline);
        Assert.NotNull(dialog);
        Assert.StartsWith("1h 00m", Scenes.Label(dialog.transform, "lblTime"));
        dialog.transform.Find("btn_claim").GetComponent<Button>().onClick.Invoke();
        // An hour at 1.2/s is capped at ten times the top plant's leaf value (2).
        Assert.Equal("20", Money);
        // 3600 s at 1.2/s would be 4320, so the cap of 20 decides the claim.
        Assert.False(DialogManager.Instance.IsDialogVisible(DialogIndex.uiEarning_Offline));
    }

    [Fact]
    public void J11_PotThatBecomesBuyableIsAnnouncedOnce()
    {
        Start(edit: s => s.SaveMaxLevel(3));
        Assert.Empty(HighlightBuyButton.Instance.listSaveInfo);
        // The dialog is opened by hand with level 4 rather than reached by merging.
        DialogManager.Instance.ShowDialog(DialogIndex.uiNew, new NewPlantDialogParam { level = 4, money = "54", time = 8, maxMoney = "54", maxTime = 8 });
        DialogManager.Instance.GetVisibleDialogById(DialogIndex.uiNew).transform.Find("btn_claim").GetComponent<Button>().onClick.Invoke();
        EngineHost.Run(1);
        // The claim records one announcement, for the level-2 pot, and starts the highlight.
        HighlightInfoSave info = Assert.Single(HighlightBuyButton.Instance.listSaveInfo);
        Assert.Equal(2, info.level);
        Assert.True(HighlightBuyButton.Instance.isAnim);

        EngineHost.RunSeconds(2f);
        // After SetupFullStack and two frames the highlight stops and the record is removed, so
        // the pot is not announced again.
        GameplayView.instance.SetupFullStack();
        EngineHost.Run(2);
        Assert.False(HighlightBuyButton.Instance.isAnim);
        Assert.Empty(HighlightBuyButton.Instance.listSaveInfo);
    }
}
