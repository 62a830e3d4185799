using System;
using UnityEngine;
using Xunit;

[Collection("EngineHost")]
public class ConfigTests
{
    [Fact]
    public void InitConfigLoadsEveryConfigAndItsLookupsAnswer()
    {
        EngineHost.Reset();
        bool done = false;
        ConfigManager cm = ConfigManager.Instance;
        cm.StartCoroutine(cm.InitConfig(() => done = true));
        EngineHost.RunUntil(() => done, 600);
        Assert.True(done);

        TreeConfigData tree = cm.TreeConfig.GetTreeInfoByID(1);
        Assert.True(decimal.Parse(tree.Basesun) > 0 && decimal.Parse(tree.Baseprice) > 0 && tree.Time > 0);
        CalculatorTreeConfigData first = cm.CalculatorTreeConfig.GetValueByLevel(1), last = cm.CalculatorTreeConfig.GetValueByLevel(20);
        Assert.Null(cm.CalculatorTreeConfig.GetValueByLevel(21));
        Assert.True(decimal.Parse(last.Productvalue) > decimal.Parse(first.Productvalue) && decimal.Parse(last.Newprice) > decimal.Parse(first.Newprice));
        for (int level = 1; level <= 20; level++)
            Assert.Equal(level, cm.PriceTyceConfig.GetInfoByLevel(level).Level);

        LEVEL_CONFIG levels = cm.LevelConfig;
        Assert.Equal(levels.dataArray.Length, levels.GetValueByLevel(levels.dataArray.Length).Level);
        foreach (LEVEL_CONFIGData row in levels.dataArray)
        {
            Assert.True(row.Maxexp > 0);
            foreach (string[] part in Array.ConvertAll(row.Reward_list, r => r.Split(':')))
                Assert.True(Enum.IsDefined(typeof(GameDefine.ITEM_ID), part[0]) && int.Parse(part[1]) > 0);
        }

        foreach (GameDefine.UpdateID id in Enum.GetValues(typeof(GameDefine.UpdateID)))
        {
            int max = cm.BonusConfig.GetLevelMaxOfBonus(id);
            Assert.True(max > 1);
            for (int level = 1; level <= max; level++)
                Assert.True(decimal.Parse(cm.BonusConfig.GetBonusByIdAndLevel((int)id, level).Price) > 0);
        }

        for (int id = 0; id <= 3; id++)
        {
            BOOST_CONFIGData boost = cm.BoostConfig.GetBoostInfoByID(id);
            Assert.True(boost.BOOSTID == (GameDefine.BoostID)id && boost.Price > 0);
            Assert.Contains(cm.OfferConfig.dataArray, o => o.BOOSTID == boost.BOOSTID);
        }

        for (int a = 0; a < (int)GameDefine.Quest_Action.COUNT; a++)
        {
            DAILY_QUEST_CONFIGData quest = cm.DailyQuestConfig.GetQuestData((GameDefine.Quest_Action)a);
            Assert.True(quest.Target > 0 && quest.Reward_amout > 0 && quest.Description.Contains("{0}"));
        }
        for (int a = 0; a < (int)GameDefine.Achievement_Action.COUNT; a++)
            Assert.Contains("LVL", cm.AchievementConfig.GetAchievementByAction((GameDefine.Achievement_Action)a).Target);
        Assert.NotEmpty(cm.AchievementConfig.GetAchievementByLevel(1));
        Assert.Equal(20, cm.AchievementConfig.GetAchievementByLevel(levels.dataArray.Length).Length);

        for (int f = 0; f < (int)GameDefine.FEATURE_ID.COUNT; f++)
        {
            int level = cm.UnlockFeatureConfig.GetLevelUnlockFeature((GameDefine.FEATURE_ID)f);
            Assert.InRange(level, 2, 7);
            Assert.Contains(cm.UnlockFeatureConfig.GetFeaturesUnlockByLevel(level), r => (int)r.FEATURE_ID == f);
        }
        foreach (GameDefine.GameProperty p in Enum.GetValues(typeof(GameDefine.GameProperty)))
            Assert.True(cm.GameProperties.GetValueOfProperties(p) > 0, p.ToString());
        Assert.All(cm.TimeCollectConfig.dataArray, t => Assert.True(long.Parse(t.Price) > 0 && decimal.Parse(t.Time) > 0));
    }

    [Fact]
    public void ResourceAndSoundConfigsServeTheNamesTheCodeAsksFor()
    {
        EngineHost.Reset();
        SimpleResourcesManager.Instance.LoadResources();
        for (GameDefine.ITEM_ID item = GameDefine.ITEM_ID.POT_SPACE; item <= GameDefine.ITEM_ID.SHOVEL; item++)
            Assert.NotNull(GameDefine.GetIconSpriteByItemId(item));
        foreach (string name in new[] { "product_0", "discount_lock", "pot_full_20", "pot_empty_1", "icon_box_2", "effect_3", "icon_boost_0" })
            Assert.NotNull(SimpleResourcesManager.Instance.GetSprite(name));
        Assert.NotNull(SimpleResourcesManager.Instance.GetMaterial("GrayScale"));

        SoundConfig sound = Resources.Load<SoundConfig>("Config/SoundConfig");
        foreach (GameDefine.SOUND_EVENT e in Enum.GetValues(typeof(GameDefine.SOUND_EVENT)))
            Assert.NotEmpty(sound.GetSoundConfig(e).SOUND_LIST);
        Assert.True(sound.IsBGMusic(sound.GetSoundConfig(GameDefine.SOUND_EVENT.bgMusic).SOUND_LIST[0]));
        Assert.False(sound.IsBGMusic(sound.GetSoundConfig(GameDefine.SOUND_EVENT.click).SOUND_LIST[0]));
    }
}
