/*
 * Drives the shovel shop, the VIP subscription, gem packs, purchase restore and the level-8 rating
 * prompt in the booted game. Each test runs inside InGarden, which seeds a fresh temporary save
 * with a place level and a player level, boots to the garden, runs the test body, then points the
 * engine back at its previous data path and deletes the folder. Purchases succeed only while
 * IAPManager.SimulatePaid is true, so tests set it just around the paying click or call. The
 * finally block also clears it, so a failed assertion cannot leave later tests paying. The shared
 * "EngineHost" collection makes xUnit run these tests one at a time against the single engine.
 */
using System;
using System.IO;
using System.Linq;
using SIS;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[Collection("EngineHost")]
public class ShopVipTests
{
    // Boots to the garden on a temp save with the given place level and player level, runs the job, cleans up.
    static void InGarden(int map, int level, Action job)
    {
        // Captured before any Reset so the finally block can return the engine to whatever folder
        // it was using.
        string previous = EngineHost.DataPath;
        // The "N" format gives 32 hex digits with no hyphens. Each call gets its own folder, so
        // the two runs of the rating test never share a save.
        string folder = Path.Combine(Path.GetTempPath(), "shop-" + Guid.NewGuid().ToString("N"));
        try
        {
            // The engine is pointed at the new folder before the save is built, and Boot points it
            // there again. Seeding and the booted game therefore use the same folder.
            EngineHost.Reset(folder);
            var save = new DataController();
            save.InitData();
            // For example, the VIP test passes 7 and 4, the specials test's "Unlock at level 5"
            // setup uses level 4, and the rating test passes level 7.
            save.SaveMaxPlaceValue(map);
            save.SaveLevel(level);
            save.SaveLocalData();
            Boot(folder);
            job();
        }
        finally
        {
            // Cleared before anything else in cleanup, so even if Reset or Delete throws, no later
            // test inherits simulated payments.
            IAPManager.SimulatePaid = false;
            EngineHost.Reset(previous);
            // Recursive delete, done after the Reset so the engine no longer uses the folder.
            Directory.Delete(folder, true);
        }
    }

    static void Boot(string folder)
    {
        // Also used by the VIP test after Quit to restart on the same DataPath, which is how a
        // lapse during a closed game is tested.
        EngineHost.Reset(folder);
        Scenes.Install();
        TestBoot.ToGarden();
    }

    /// <summary>
    /// Returns null when no dialog with that index is visible. The cast fails only if the visible
    /// dialog is of another type.
    /// </summary>
    static T Visible<T>(DialogIndex index) where T : BaseDialog => (T)DialogManager.Instance.GetVisibleDialogById(index);
    static void Click(Transform root, string path) => root.Find(path).GetComponent<Button>().onClick.Invoke();

    [Fact]
    public void ShovelShopExchangesSunForShovelsAndRefusesShortOfSun()
    {
        InGarden(1, 1, () =>
        {
            LocalStatisticsTracker.Instance.Data.playerData.hasDoneTutorial = true;
            // With 70 sun at 20 a shovel, 3 shovels fit: 60 spent, 10 left. The assertions below
            // follow these numbers.
            GameplayView.instance.UpdateMoney("70");
            TopBar.instance.barShovel.GetComponentInChildren<Button>().onClick.Invoke();
            // Thirty frames let the shop dialog finish showing before its children are looked up.
            EngineHost.Run(30);
            var shop = Visible<ShopShovelDialog>(DialogIndex.uiShop_Shovel);

            // Held "+" keeps adding while it can pay (at 20 a shovel: 3), "-" takes one back.
            var add = shop.transform.Find("btn_add").GetComponent<EventTrigger>();
            // A press held for one second: the count climbs only while it can pay, so it stops at
            // 3, since 4 would cost 80.
            add.OnPointerDown(new PointerEventData(null));
            EngineHost.RunSeconds(1);
            add.OnPointerUp(new PointerEventData(null));
            Assert.Equal("3", shop.numShovelText.text);
            var minus = shop.transform.Find("btn_minus").GetComponent<EventTrigger>();
            minus.OnPointerDown(new PointerEventData(null));
            minus.OnPointerUp(new PointerEventData(null));
            Assert.Equal("2", shop.numShovelText.text);
            // Max recomputes 70 / 20 rounded down, back to 3 from the 2 left by the minus tap.
            Click(shop.transform, "btn_max");
            Assert.Equal("3", shop.numShovelText.text);
            Click(shop.transform, "btn_exchange");
            EngineHost.Run(60);
            Assert.Equal("10", GameplayManager.Instance.allMoney);
            Assert.Equal("3", DataAPIManager.instance.GetShovel());
            Assert.Equal("3", TopBar.instance.numShovelText.text);
            // After a successful exchange the shop's counter resets to 0 while the top bar shows
            // the new total.
            Assert.Equal("0", shop.numShovelText.text);

            // 10 sun buys no shovel: min and max select none, the exchange takes nothing.
            Click(shop.transform, "btn_min");
            // With 10 sun, 10 / 20 rounds down to 0, so max selects nothing and the exchange
            // leaves money and shovels as they were.
            Click(shop.transform, "btn_max");
            Click(shop.transform, "btn_exchange");
            Assert.Equal("10", GameplayManager.Instance.allMoney);
            Assert.Equal("3", DataAPIManager.instance.GetShovel());

            // Max picks 2 for 40 sun; a pot bought before the exchange leaves too little: nothing is taken.
            GameplayView.instance.UpdateMoney("40");
            // 40 / 20 makes max pick 2. The pot bought on the next line lowers the money after
            // that choice.
            Click(shop.transform, "btn_max");
            GameplayView.instance.GetComponentsInChildren<ButtonBuyItems>()[0].GetComponent<Button>().onClick.Invoke();
            string left = GameplayManager.Instance.allMoney;
            // Compares returns -1 here, meaning the remaining money is below 40, which confirms
            // the pot cost something.
            Assert.Equal(-1, MathScript.instance.Compares(left, "40"));
            Click(shop.transform, "btn_exchange");
            // The exchange checks the current money against 2 shovels' cost, so neither money nor
            // shovels change.
            Assert.Equal((left, "3"), (GameplayManager.Instance.allMoney, DataAPIManager.instance.GetShovel()));
        });
    }

    [Fact]
    public void VipBoughtUnlocksVipSlotsAddsBonusHidesBannerAndExpires()
    {
        InGarden(7, 4, () =>
        {
            var shelf = MapsManager.Instance.currentShelft;
            // The first 16 locations are the regular slots; everything after index 16 counts as a
            // VIP slot.
            bool vipSlotsLocked() => shelf.listLocation.Skip(16).All(l => l.isLock);
            Assert.True(vipSlotsLocked());
            Assert.Equal(16, shelf.maxLocation);
            Assert.True(AdsManager.Instance.IsShowingBannerAds);

            // Opened with parameter 3. The lines below read the VIP panel's unlock section and
            // count its 3 big and 2 small profit entries.
            DialogManager.Instance.ShowDialog(DialogIndex.uiSpecials, new SpeicalDialogParam(3));
            EngineHost.Run(30);
            var vip = Visible<SpecialDialog>(DialogIndex.uiSpecials).transform.Find("panels/panel_vip/unlock");
            Assert.Equal(3, vip.Find("panelBigProfit").childCount);
            Assert.Equal(2, vip.Find("scvSmallProfit").childCount);

            // Paid only for this one click. Run(5) then gives the purchase frames to apply VIP
            // state.
            IAPManager.SimulatePaid = true;
            Click(vip, "btn_weekly");
            IAPManager.SimulatePaid = false;
            EngineHost.Run(5);
            Assert.True(LocalStatisticsTracker.Instance.Data.playerData.isVipUser);
            Assert.False(vipSlotsLocked());
            // VIP raises the usable slots from 16 to 18, adds a bonus of 100, hides the banner and
            // disables the weekly button.
            Assert.Equal(18, shelf.maxLocation);
            Assert.Equal(100, GameplayManager.Instance.bonus);
            Assert.False(AdsManager.Instance.IsShowingBannerAds);
            Assert.False(vip.Find("btn_weekly").GetComponent<Button>().interactable);
            // The first daily VIP reward: 10 gems when its popup closes.
            Click(Visible<ConfirmPopup>(DialogIndex.uiConfirm).transform, "confirm/btn_confirm");
            EngineHost.Run(5);
            Assert.Equal(10, DataAPIManager.instance.GetDiamon());
            // Boxes on every slot, the VIP ones too, opened into plants.
            for (int i = 0; i < 18; i++) GameplayManager.Instance.CreateBox(1, false, false);
            EngineHost.RunSeconds(10.6f);

            // The weekly product lasts one day from its purchase; what stood on the VIP slots goes.
            LocalStatisticsTracker.Instance.Data.playerData.bougthVipTime = DateTime.UtcNow.AddDays(-1);
            // The expiry is picked up during frames, so a few frames must run after backdating the
            // purchase time.
            EngineHost.Run(5);
            Assert.False(LocalStatisticsTracker.Instance.Data.playerData.isVipUser);
            Assert.True(vipSlotsLocked());
            Assert.Equal(16, shelf.maxLocation);
            Assert.Equal(0, GameplayManager.Instance.bonus);
            // The 18 plants drop to 16, and the saved tree data keeps no levelled plant on an id
            // above 16.
            Assert.Equal(16, GameplayManager.Instance.GetComponentsInChildren<PlantControl>().Length);
            Assert.DoesNotContain(DataAPIManager.instance.GetTreeData(), t => t.id > 16 && t.level > 0);
            Assert.True(vip.Find("btn_weekly").GetComponent<Button>().interactable);

            // A VIP that lapsed while the game was closed is dropped at the next start.
            IAPManager.SimulatePaid = true;
            Click(vip, "btn_weekly");
            // Backdated two days and then quit before any frame runs, so only the check at the
            // next boot can drop the VIP.
            LocalStatisticsTracker.Instance.Data.playerData.bougthVipTime = DateTime.UtcNow.AddDays(-2);
            EngineHost.Quit();
            Boot(EngineHost.DataPath);
            EngineHost.Run(5);
            Assert.False(LocalStatisticsTracker.Instance.Data.playerData.isVipUser);
            // Read again from MapsManager after the reboot rather than through the shelf captured
            // earlier.
            Assert.True(MapsManager.Instance.currentShelft.listLocation.Skip(16).All(l => l.isLock));
            Assert.Equal(16, GameplayManager.Instance.GetComponentsInChildren<PlantControl>().Length);
        });
    }

    [Fact]
    public void GemPackGrantsNothingUnpaidAndItsGemsOncePaid()
    {
        InGarden(1, 1, () =>
        {
            TopBar.instance.barGem.GetComponentInChildren<Button>().onClick.Invoke();
            EngineHost.Run(30);
            // The pack slots are the IAPContainer's children, each named by its product id.
            var slots = Visible<ShopGemDialog>(DialogIndex.uiShop_Gem).GetComponentInChildren<IAPContainer>().transform;
            Assert.Equal(9, slots.childCount);
            var pack = slots.Find("mergemoney.diamond_pack_2");
            Assert.Equal(("180 Gems", "$4.99"), (pack.Find("title").GetComponent<Text>().text, pack.Find("price").GetComponent<Text>().text));

            Click(slots, "mergemoney.diamond_pack_2");
            // The unpaid click grants no gems and shows the error window with the
            // billing-unavailable message.
            Assert.Equal(0, DataAPIManager.instance.GetDiamon());
            var error = ShopManager.GetInstance().errorWindow;
            Assert.True(error.activeSelf);
            Assert.Equal(IAPManager.BillingUnavailableMessage, error.GetComponentInChildren<Text>().text);

            IAPManager.SimulatePaid = true;
            Click(slots, "mergemoney.diamond_pack_2");
            IAPManager.SimulatePaid = false;
            EngineHost.Run(5);
            // A paid purchase credits 180 gems, and the top bar text follows.
            Assert.Equal(180, DataAPIManager.instance.GetDiamon());
            Assert.Equal("180", TopBar.instance.numDiamonText.text);
        });
    }

    [Fact]
    public void RestoreRegrantsOnlyWhatWasBought()
    {
        InGarden(1, 1, () =>
        {
            // The top bar's "imgStar" button opens the garden profile, which holds the restore
            // button.
            TopBar.instance.GetComponentsInChildren<Button>().First(b => b.name == "imgStar").onClick.Invoke();
            EngineHost.Run(30);
            var restore = Visible<GardenProfileDialog>(DialogIndex.uiGarden_Profile).transform;

            // Nothing bought: the confirmation only.
            Click(restore, "btn_restore_purchase");
            Assert.Equal("RESTORE PURCHASE", Visible<ConfirmPopup>(DialogIndex.uiConfirm).transform.Find("lblTitle").GetComponent<TMPro.TextMeshProUGUI>().text);
            Assert.False(LocalStatisticsTracker.Instance.Data.playerData.isVipUser);
            Assert.Equal(0, DataAPIManager.instance.GetDiamon());

            IAPManager.SimulatePaid = true;
            // Bought directly through IAPManager rather than the shop, while payments are
            // simulated.
            IAPManager.PurchaseProduct("mergemoney.diamond_pack_1");
            IAPManager.PurchaseProduct("mergemoney.month_vip");
            IAPManager.SimulatePaid = false;
            Click(Visible<ConfirmPopup>(DialogIndex.uiConfirm).transform, "confirm/btn_confirm");
            EngineHost.Run(30);
            // Forty gems after both purchases and the popup's close. The restore below must not
            // raise this count.
            Assert.Equal(40, DataAPIManager.instance.GetDiamon());

            // The VIP is lost from the save; restore brings it back, the used-up gem pack not.
            LocalStatisticsTracker.Instance.Data.playerData.isVipUser = false;
            // VIP is cleared from the save by hand, with type -1, so only restore can set it
            // again.
            LocalStatisticsTracker.Instance.Data.playerData.vipType = -1;
            Click(restore, "btn_restore_purchase");
            EngineHost.Run(5);
            Assert.True(LocalStatisticsTracker.Instance.Data.playerData.isVipUser);
            // Restore brings back the month VIP with its type, while the gem count stays at 40.
            Assert.Equal((int)GameDefine.VIP_TYPE.OneMonth, LocalStatisticsTracker.Instance.Data.playerData.vipType);
            Assert.Equal(40, DataAPIManager.instance.GetDiamon());
        });
    }

    // Level 8's level-up, claimed, asks for a rating: rating opens the store page and pays 50 gems
    // (after the level's 11); cancel closes it with nothing paid.
    [Fact]
    public void RatingAskedAtLevel8OpensStorePageAndPays50Gems()
    {
        // The same flow runs twice, each time in a fresh garden. Rating pays 50 on top of the
        // level's 11 for 61, and cancel leaves 11.
        foreach (var (button, gems) in new[] { ("btn_get", 61), ("btn_cancel", 11) })
            InGarden(1, 7, () =>
            {
                // At level 7, 60 exp fills the bar, so UpdateExp raises the level-up dialog for
                // level 8.
                DataAPIManager.instance.SaveExp(60);
                TopBar.instance.UpdateExp();
                Click(Visible<LevelUpDialog>(DialogIndex.uiLevel_Up).transform, "btn_claim");
                EngineHost.Run(30);
                Click(Visible<RatingDialog>(DialogIndex.uiRating).transform, button);
                EngineHost.Run(30);
                // The null check turns a missing URL into "", so the cancel case compares false
                // with false instead of throwing.
                Assert.Equal(button == "btn_get", (EngineHost.LastOpenedUrl ?? "").StartsWith("market://details?id="));
                Assert.Equal(gems, DataAPIManager.instance.GetDiamon());
                Assert.False(DialogManager.Instance.IsDialogVisible(DialogIndex.uiRating));
            });
    }
}
