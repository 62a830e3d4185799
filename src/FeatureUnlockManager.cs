/*
 * Decides whether a feature is unlocked by comparing the player's saved level with the level that
 * ConfigManager's feature config requires; reaching that level exactly is enough.
 */
using Simple_Utility_Template;
using UnityEngine;

public class FeatureUnlockManager : Singleton_Template<FeatureUnlockManager>
{
   public bool IsFeatureAvailable(GameDefine.FEATURE_ID id)
    {
        int currLvl = DataAPIManager.instance.GetLevel();
        int reqLvl = Singleton_Template<ConfigManager>.Instance.UnlockFeatureConfig.GetLevelUnlockFeature(id);
        return currLvl >= reqLvl;
        
    }
    public UnlockFeatureConfigData[] GetFeaturesUnlock(int lvl)
    {
        return Singleton_Template<ConfigManager>.Instance.UnlockFeatureConfig.GetFeaturesUnlockByLevel(lvl);
    }
}
