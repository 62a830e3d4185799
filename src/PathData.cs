/// <summary>
/// String keys that form a slash-separated hierarchy under "playerdata". One branch holds player
/// info, one holds inventory values, and separate branches hold saved lists of trees, prices,
/// bonuses and boosts. The fields are mutable statics, not constants.
/// </summary>
public class PathData
{
    /// <summary>
    /// Root prefix that every other key starts with.
    /// </summary>
    public static string root_db = "playerdata";
    public static string info = "playerdata/playerInfo";
    public static string info_name = "playerdata/playerInfo/name";
    public static string info_level = "playerdata/playerInfo/level";
    public static string info_rank = "playerdata/playerInfo/rank";
    public static string info_treeOwn = "playerdata/playerInfo/treeOwn";
    /// <summary>
    /// The field name and the stored key differ: this key ends in "maxLocation".
    /// </summary>
    public static string info_maxPlace = "playerdata/playerInfo/maxLocation";
    public static string info_maxLevelTree = "playerdata/playerInfo/maxLevelOfTree";
    /// <summary>
    /// The key ends in "lastTimeOnl" even though the field says "Off".
    /// </summary>
    public static string info_lastTimeOff = "playerdata/playerInfo/lastTimeOnl";
    public static string info_lastDateTime = "playerdata/playerInfo/lastDateTimeOnl";
    public static string info_sound = "playerdata/playerInfo/soundOption";
    public static string info_faceID = "playerdata/playerInfo/faceID";
    public static string info_maxMoney = "playerdata/playerInfo/maxMoney";
    public static string info_vip = "playerdata/playerInfo/vip";
    /// <summary>
    /// Prefix shared by the currency and resource keys below it.
    /// </summary>
    public static string playerInventory = "playerdata/playerInventory";
    public static string money = "playerdata/playerInventory/money";
    public static string sunPerSecond = "playerdata/playerInventory/sunPerSecond";
    public static string diamon = "playerdata/playerInventory/diamon";
    public static string shovel = "playerdata/playerInventory/shovel";
    public static string exp = "playerdata/playerInventory/exp";
    public static string bonusProduct = "playerdata/playerInventory/bonusProduct";
    public static string bonusDiscount = "playerdata/playerInventory/bonusDiscount";
    /// <summary>
    /// Each save key sits under its own branch. This one resolves to "treeSave/trees", not to a
    /// name matching the field.
    /// </summary>
    public static string addTree = "playerdata/treeSave/trees";
    public static string savePrice = "playerdata/priceSave/prices";
    public static string saveBonus = "playerdata/bonusSave/bonus";
    public static string saveBoost = "playerdata/boostSave/boost";
}
