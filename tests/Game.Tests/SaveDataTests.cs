using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine is static, so tests that drive it share one collection and run one at a time.
[Collection("EngineHost")]
public class SaveDataTests
{
    [Fact]
    public void SaveSurvivesRestart()
    {
        string previous = EngineHost.DataPath;
        string folder = Path.Combine(Path.GetTempPath(), "savedata-" + Guid.NewGuid().ToString("N"));
        try
        {
            EngineHost.Reset(folder);
            var data = new GameObject("DataAPIManager").AddComponent<DataAPIManager>();
            Assert.Same(data, DataAPIManager.instance);
            data.InitData(null);

            Assert.Equal(1, data.GetLevel());
            Assert.Equal(0, data.GetExp());
            Assert.Equal(1, data.GetMaxLevel());
            Assert.Equal(1, data.GetMaxPlaceValue());
            Assert.Equal(0, data.GetTreeOwn());
            Assert.Equal("60", data.GetMoney());
            Assert.Equal("0", data.GetMaxMoney());
            Assert.Equal("0", data.GetSunPerSecond());
            Assert.Equal("0", data.GetShovel());
            Assert.Equal(0, data.GetDiamon());
            Assert.Equal(0UL, data.GetTimeOff());
            DateTime.Parse(data.GetDateOff());
            Assert.Equal("-1", data.GetFadeID());
            Assert.True(data.GetSound() && data.GetBGM());
            Assert.False(data.GetVip());
            for (int i = 0; i < 4; i++)
                Assert.False(data.GetBoostData(i).bought);
            Assert.Empty(data.GetTreeData());

            data.SaveMoney("12345");
            data.SaveLevel(3);
            data.SaveTreeInfo(5, 2, "40", true);
            data.CreatePriceSaveData(1, "100");
            Assert.Equal("0", data.GetPriceData(1).price);
            data.SavePriceData(1, "150");
            data.CreatePriceSaveData(1, "100");
            Assert.Equal("150", data.GetPriceData(1).price);
            data.CreateBonusData(0, 1);
            data.SaveBonusInfo(0, 1, "7", 5);
            data.SaveBonusBought(0, 1, true);
            data.SaveBoostInfo(2, 99, 60000, true);
            data.SaveSound(false);
            EngineHost.Quit();

            var restored = new DataController();
            restored.InitData();
            Assert.Equal("12345", restored.GetMoney());
            Assert.Equal(3, restored.GetLevel());
            TreeData tree = restored.GetTreeData().Find(t => t.id == 5);
            Assert.True(tree.isTree && tree.level == 2 && tree.money == "40");
            Assert.Equal("150", restored.GetPriceData(1).price);
            BonusData bonus = restored.GetBonusData(0, 1);
            Assert.True(bonus.isBought && bonus.price == "7" && bonus.bonus == 5);
            BoostData boost = restored.GetBoostData(2);
            Assert.True(boost.bought && boost.time == 99 && boost.limitTime == 60000);
            Assert.False(restored.GetSoundOption());
        }
        finally
        {
            EngineHost.Reset(previous);
            Directory.Delete(folder, true);
        }
    }
}
