/*
 * Loads eighteen configuration assets from Resources paths, each built as "Config/" plus its
 * type's name, and exposes them through properties. LoopLoadConfig loads them one at a time in a
 * fixed order after a 0.1-second wait. It does not go on to the next asset, or to the callback,
 * until the current field is non-null. InitConfig wraps that coroutine so a caller can yield on
 * it, and the callback runs only after every field has been assigned. Thirteen of the properties
 * have setters, so other code can swap those assets after loading; the other five are read-only.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Simple_Utility_Template;

public class ConfigManager : Singleton_Template<ConfigManager>
{
    /// <summary>
    /// Each path is relative to a Resources folder and takes the asset name from its type through
    /// nameof, so renaming a config type changes the path, and the asset file must be renamed to
    /// match.
    /// </summary>
    private static readonly string treeConfigPath = "Config/" + nameof(TreeConfig);
    private static readonly string calculatorTreeConfigPath = "Config/" + nameof(CalculatorTreeConfig);
    private static readonly string levelConfigPath = "Config/" + nameof(LEVEL_CONFIG);
    private static readonly string bonusConfigPath = "Config/" + nameof(BONUS_CONFIG);
    private static readonly string timeCollectConfigPath = "Config/" + nameof(TimeCollectingConfig);
    private static readonly string boostConfigPath = "Config/" + nameof(BOOST_CONFIG);
    private static readonly string levelUpConfigPath = "Config/" + nameof(LevelUpConfig);
    private static readonly string itemConfigPath = "Config/" + nameof(ITEM_CONFIG);
    private static readonly string vipConfigPath = "Config/" + nameof(VIP_CONFIG);
    private static readonly string luckySpinConfigPath = "Config/"+ nameof(LUCKY_SPIN_CONFIG);
    private static readonly string dailyQuestConfigPath = "Config/" + nameof(DAILY_QUEST_CONFIG);
    private static readonly string achievementConfigPath = "Config/" + nameof(ACHIEVEMENT_CONFIG);
    private static readonly string unlockFeatureConfigPath = "Config/" + nameof(UnlockFeatureConfig);
    /// <summary>
    /// The asset name comes from nameof(PriceTyceConfig), so the file must carry that exact
    /// spelling, even though the field holding the path is named priceTypeConfigPath.
    /// </summary>
    private static readonly string priceTypeConfigPath = "Config/" + nameof(PriceTyceConfig);
    private static readonly string treeLevelRandomPath = "Config/" + nameof(TreeLevelRandom);
    private static readonly string gamePropertiesPath = "Config/" + nameof(GameProperties);
    private static readonly string priceGemLevelPath = "Config/" + nameof(PrivceGemLevelConfig);
    private static readonly string offerConfigPath = "Config/" + nameof(OfferConfig);


    /// <summary>
    /// Each field stays null until LoopLoadConfig reaches its load step, so reading the matching
    /// property before then returns null.
    /// </summary>
    private TreeConfig treeConfig;
    private CalculatorTreeConfig calculatorTreeConfig;
    private LEVEL_CONFIG levelConfig;
    private BONUS_CONFIG bonusConfig;
    private TimeCollectingConfig timeCollectConfig;
    private BOOST_CONFIG boostConfig;
    private LevelUpConfig levelUpConfig;
    private ITEM_CONFIG itemConfig;
    private VIP_CONFIG vipConfig;
    private LUCKY_SPIN_CONFIG luckySpinConfig;
    private DAILY_QUEST_CONFIG dailyQuestConfig;
    private ACHIEVEMENT_CONFIG achievementConfig;
    private UnlockFeatureConfig unlockFeatureConfig;
    private PriceTyceConfig priceTyceConfig;
    private TreeLevelRandom treeLevelRandomConfig;
    private GameProperties gameProperties;
    private PrivceGemLevelConfig gemLevelConfig;

    private OfferConfig offerConfig;

    /// <summary>
    /// These five assets have no setter and are assigned only inside LoopLoadConfig.
    /// </summary>
    public ITEM_CONFIG ItemConfig { get { return itemConfig; } }
    public VIP_CONFIG VipConfig { get { return vipConfig; } }
    public LUCKY_SPIN_CONFIG LuckySpinConfig { get { return luckySpinConfig; } }
    public DAILY_QUEST_CONFIG DailyQuestConfig { get { return dailyQuestConfig; } }
    public ACHIEVEMENT_CONFIG AchievementConfig { get { return achievementConfig; } }

    /// <summary>
    /// A value assigned through one of these setters is replaced if LoopLoadConfig runs again
    /// afterwards and reaches that asset's load step.
    /// </summary>
    public TreeConfig TreeConfig { get { return treeConfig; } set { this.treeConfig = value; } }
    public CalculatorTreeConfig CalculatorTreeConfig { get { return calculatorTreeConfig; } set { calculatorTreeConfig = value; } }
    public LEVEL_CONFIG LevelConfig { get { return levelConfig; } set { levelConfig = value; } }
    public BONUS_CONFIG BonusConfig { get { return bonusConfig; } set { bonusConfig = value; } }
    public TimeCollectingConfig TimeCollectConfig { get { return timeCollectConfig; } set { timeCollectConfig = value; } }
    public BOOST_CONFIG BoostConfig { get { return boostConfig; } set { boostConfig = value; } }
    public LevelUpConfig LevelUpConfig { get { return levelUpConfig; } set { levelUpConfig = value; } }
    public UnlockFeatureConfig UnlockFeatureConfig { get { return unlockFeatureConfig; } set { unlockFeatureConfig = value; } }
    public PriceTyceConfig PriceTyceConfig { get { return priceTyceConfig; } set { priceTyceConfig = value; } }
    public TreeLevelRandom TreeLevelRandomConfig { get { return treeLevelRandomConfig; } set { treeLevelRandomConfig = value; } }
    public GameProperties GameProperties { get { return gameProperties; } set { gameProperties = value; } }
    public PrivceGemLevelConfig GemLevelConfig { get { return gemLevelConfig; } set { gemLevelConfig = value; } }
    public OfferConfig OfferConfig { get { return offerConfig; } set { offerConfig = value; } }

    void Awake()
    {
        InitConfig();
    }

    /// <summary>
    /// Runs LoopLoadConfig as a nested coroutine, so a caller that starts this with StartCoroutine
    /// and yields on it resumes only after every load and the callback have finished.
    /// </summary>
    public IEnumerator InitConfig(Action callback = null)
    {
        yield return StartCoroutine(LoopLoadConfig(callback));
    }

    IEnumerator LoopLoadConfig(Action callback = null)
    {
        // WaitForSeconds counts scaled time, so while Time.timeScale is 0 neither this wait nor
        // any load after it goes ahead.
        yield return new WaitForSeconds(0.1f);
        // Resources.Load with a type argument returns an object of that type found at the path, or
        // null when there is none.
        treeConfig = Resources.Load(treeConfigPath, typeof(TreeConfig)) as TreeConfig;
        // The coroutine cannot get past this loop while the field is null; it yields at the end of
        // each frame, and every later load and the callback wait behind it. The same pattern
        // follows each load below.
        while (treeConfig == null)
        {
            yield return new WaitForEndOfFrame();
        }

        calculatorTreeConfig = Resources.Load(calculatorTreeConfigPath, typeof(CalculatorTreeConfig)) as CalculatorTreeConfig;
        while (calculatorTreeConfig == null)
        {
            yield return new WaitForEndOfFrame();
        }

        // Loading as ScriptableObject and then casting with as gives null when the asset at the
        // path is some other ScriptableObject type, and that null then holds the coroutine in the
        // loop that follows.
        levelConfig = Resources.Load(levelConfigPath, typeof(ScriptableObject)) as LEVEL_CONFIG;
        while (levelConfig == null)
        {
            yield return new WaitForEndOfFrame();
        }

        bonusConfig = Resources.Load(bonusConfigPath, typeof(ScriptableObject)) as BONUS_CONFIG;
        while (bonusConfig == null)
        {
            yield return new WaitForEndOfFrame();
        }

        boostConfig = Resources.Load(boostConfigPath, typeof(ScriptableObject)) as BOOST_CONFIG;
        while (boostConfig == null)
        {
            yield return new WaitForEndOfFrame();
        }

        timeCollectConfig = Resources.Load(timeCollectConfigPath, typeof(ScriptableObject)) as TimeCollectingConfig;
        while (timeCollectConfig == null)
        {
            yield return new WaitForEndOfFrame();
        }
        levelUpConfig = Resources.Load(levelUpConfigPath, typeof(ScriptableObject)) as LevelUpConfig;
        while (levelUpConfig == null)
        {
            yield return new WaitForEndOfFrame();
        }

        // From here on the generic Resources.Load<T> filters by the exact config type instead of
        // casting afterwards.
        itemConfig = Resources.Load<ITEM_CONFIG>(itemConfigPath);
        while (itemConfig == null)
        {
            yield return new WaitForEndOfFrame();
        }

        vipConfig = Resources.Load<VIP_CONFIG>(vipConfigPath);
        while (vipConfig == null)
        {
            yield return new WaitForEndOfFrame();
        }

        luckySpinConfig = Resources.Load<LUCKY_SPIN_CONFIG>(luckySpinConfigPath);
        while (luckySpinConfig == null)
        {
            yield return new WaitForEndOfFrame();
        }

        dailyQuestConfig = Resources.Load<DAILY_QUEST_CONFIG>(dailyQuestConfigPath);
        while (dailyQuestConfig == null)
        {
            yield return new WaitForEndOfFrame();
        }

        achievementConfig = Resources.Load<ACHIEVEMENT_CONFIG>(achievementConfigPath);
        while (achievementConfig == null)
        {
            yield return new WaitForEndOfFrame();
        }

        unlockFeatureConfig = Resources.Load<UnlockFeatureConfig>(unlockFeatureConfigPath);
        while (unlockFeatureConfig == null)
        {
            yield return new WaitForEndOfFrame();
        }

        priceTyceConfig = Resources.Load<PriceTyceConfig>(priceTypeConfigPath);
        while (priceTyceConfig == null)
        {
            yield return new WaitForEndOfFrame();
        }

        treeLevelRandomConfig = Resources.Load<TreeLevelRandom>(treeLevelRandomPath);
        while (treeLevelRandomConfig == null)
        {
            yield return new WaitForEndOfFrame();
        }

        gameProperties = Resources.Load<GameProperties>(gamePropertiesPath);
        while (gameProperties == null)
        {
            yield return new WaitForEndOfFrame();
        }

        gemLevelConfig = Resources.Load<PrivceGemLevelConfig>(priceGemLevelPath);
        while (gemLevelConfig == null)
        {
            yield return new WaitForEndOfFrame();
        }

        offerConfig = Resources.Load<OfferConfig>(offerConfigPath);
        while (offerConfig == null)
        {
            yield return new WaitForEndOfFrame();
        }

        // Reached only once all eighteen fields are non-null; a null callback is skipped.
        if (callback != null) callback.Invoke();
    }
}
