/*
 * Shared game constants: enums naming boosts, achievement and quest actions, reward kinds,
 * features, tunable properties, VIP plans, shop items and sound events, plus a leaderboard
 * identifier. GetIconSpriteByItemId maps some item ids to sprites, fetched by string key from the
 * SimpleResourcesManager singleton.
 */
using UnityEngine;
using Simple_Utility_Template;
using UnityEngine.SocialPlatforms;

public class GameDefine
{
    public enum BoostID
    {
        GOLDEN_BOX,
        SUPER_SPEED,
        ULTRA_MERGE,
        MEGA_TAP,
        ADS_ACTION
    }

    /// <summary>
    /// Members take implicit values from 0, so GET_POT_LV1 is 0 and level n is n-1 (LV20 is 19);
    /// reordering or inserting members shifts every later value.
    /// </summary>
    [System.Serializable]
    public enum Achievement_Action
    {
       GET_POT_LV1,
       GET_POT_LV2,
       GET_POT_LV3,
       GET_POT_LV4,
       GET_POT_LV5,
       GET_POT_LV6,
       GET_POT_LV7,
       GET_POT_LV8,
       GET_POT_LV9,
       GET_POT_LV10, 
       GET_POT_LV11,
       GET_POT_LV12,
       GET_POT_LV13,
       GET_POT_LV14,
       GET_POT_LV15,
       GET_POT_LV16,
       GET_POT_LV17, 
       GET_POT_LV18, 
       GET_POT_LV19,
       GET_POT_LV20,
        /// <summary>
        /// COUNT evaluates to 20, the number of members before it, so it only stays a valid count
        /// while it remains last.
        /// </summary>
        COUNT,
    }

    [System.Serializable]
    public enum Quest_Action
    {
        MERGE,
        WATCH_ADS,
        EXCHANGE_SHOVEL,
        SPIN_LUCKY_WHEEL, 
        USE_GOLDEN_BOX_BOOST,
        USE_SPEED_BOOST,
        USE_ULTRAL_MERGE_BOOST,
        USE_MEGA_TAP_BOOST,

        /// <summary>
        /// COUNT evaluates to 8, one past USE_MEGA_TAP_BOOST.
        /// </summary>
        COUNT,
    }

    public enum Reward_Type
    {
        ADD_AMOUNT,
        SET_PERCENT,
        /// <summary>
        /// NUMBER is an alias with the same value 0 as ADD_AMOUNT, so the two cannot both appear as
        /// switch cases, and ToString on that value may return either name.
        /// </summary>
        NUMBER = ADD_AMOUNT
    }

    public enum Reward_Interval
    {
        NORMAL,
        DAILY,
        WEEKLY,
        MONTHLY
    }

    public enum FEATURE_ID
    {
        VIP,
        LUCKYSPIN,
        QUEST_ACHIEVEMENT,
        TIME_COLLECT,
        LEADERBOARD,
        RANDOM_BOOST,
        COUNT
    }
    
    public enum GameProperty
    {
        BeeAppearFrequency,
        LeaderBoardRefeshFrequency,
        LuckySpinWatchAdsTime,
        LuckySpinDiamond,
        BoxDropFrequency,
        BANNER_ADS
    }
    
    public enum VIP_TYPE
    {
        Subscription,
        OneMonth,
        OneYear
    }

    public enum Vip_Profit
    {
        Big,
        Small
    }

    public enum UpdateID
    {
        EARNING,
        DISCOUNT
    }
    
    /// <summary>
    /// These values differ from BoostID's, so GOLDEN_BOX here is 7 but 0 in BoostID; a cast between
    /// the two enums does not map names.
    /// </summary>
    public enum ITEM_ID
    {
        POT_SPACE,
        EARNING_SPEED,
        OFFLINE_EARNING,
        GEM,
        REMOVE_ADS,
        SUN,
        SHOVEL,
        GOLDEN_BOX,
        SUPER_SPEED,
        ULTRA_MERGE,
        MEGA_TAP,
        TIME_COLLECT
    }

    public static readonly string leaderBoardID = "mergemoney";

    /// <summary>
    /// Items without a case, namely GOLDEN_BOX, SUPER_SPEED, ULTRA_MERGE, MEGA_TAP and
    /// TIME_COLLECT, fall through to return null, so callers must handle a null sprite.
    /// </summary>
    public static Sprite GetIconSpriteByItemId(ITEM_ID item)
    {
        switch (item)
        {
            case ITEM_ID.GEM:
                return Singleton_Template<SimpleResourcesManager>.Instance.GetSprite("iap_currency");

            case ITEM_ID.SUN:
                return Singleton_Template<SimpleResourcesManager>.Instance.GetSprite("production_currency");

            // Both earning items share one icon.
            case ITEM_ID.EARNING_SPEED:
            case ITEM_ID.OFFLINE_EARNING:
                return Singleton_Template<SimpleResourcesManager>.Instance.GetSprite("earning_production_icon");

            case ITEM_ID.POT_SPACE:
                return Singleton_Template<SimpleResourcesManager>.Instance.GetSprite("meger_object_icon");

            case ITEM_ID.REMOVE_ADS:
                return Singleton_Template<SimpleResourcesManager>.Instance.GetSprite("icon_no_ads");

            case ITEM_ID.SHOVEL:
                return Singleton_Template<SimpleResourcesManager>.Instance.GetSprite("icon_shovel");
        }

        return null;
    }

    public enum SOUND_PLAY_TYPE
    {
        PARALLEL,
        SEQUENCE,
        /// <summary>
        /// rand has the same value 0 as PARALLEL, so the two are indistinguishable at runtime.
        /// </summary>
        rand = PARALLEL
    }

    public enum TAB_ID
    {
        SHOP
    }

    public enum SOUND_EVENT
    {
        click,
        merge,
        collectMoney,
        collectExp,
        collectGem,
        collectShovel,
        /// <summary>
        /// The moneyDrop members are consecutive, 6 through 25, so moneyDrop1 plus n-1 gives the
        /// nth drop sound, for example n = 3 gives 8, moneyDrop3.
        /// </summary>
        moneyDrop1,
        moneyDrop2,
        moneyDrop3,
        moneyDrop4,
        moneyDrop5,
        moneyDrop6,
        moneyDrop7,
        moneyDrop8,
        moneyDrop9,
        moneyDrop10,
        moneyDrop11,
        moneyDrop12,
        moneyDrop13,
        moneyDrop14,
        moneyDrop15,
        moneyDrop16,
        moneyDrop17,
        moneyDrop18,
        moneyDrop19,
        moneyDrop20,
        dropBox,
        openBox,
        boostSoundCutScene1,
        boostSoundCutScene2,
        boostSoundCutScene3,
        boostSoundCutScene4,
        notifyShowing,
        tutorialBubble,
        beeAppear,
        beeFlying,
        beeClicking,
        buyingSuccess,
        spinStart,
        spinReward,
        unlockFeature,
        mergeAnimStart,
        mergeAnimImpact,
        mergeAnimCongrat,
        bgMusic,
        close
    }

    public enum SOUND_TYPE
    {
        SOUND,
        MUSIC
    }
}
