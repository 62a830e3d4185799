/*
 * Contract for reading and writing the player's saved state through Save and Get pairs. Money, max
 * money, sun per second and shovels pass as strings, diamonds as a long, and level, exp and rank
 * as ints. Bonus, tree, price and boost records each have a Create step, Save methods that often
 * take a completion callback, and a Get lookup.
 */
using System.Collections.Generic;

/// <summary>
/// Has no access modifier, so it is internal to its assembly.
/// </summary>
interface PlayerDataAccessInterface
{
    PlayerInfo GetPlayerInfo();
    PlayerData GetData();
    void CreateNewData();
    void SaveMoney(string numberGold);
    string GetMoney();
    void SaveMaxMoney(string maxMoney);
    string GetMaxMoney();
    void SaveSunPerSecond(string sun);
    string GetSunPerSecond();
    /// <summary>
    /// Offline time is a ulong, kept apart from the string date below.
    /// </summary>
    void SaveTimeOff(ulong timeOff);
    ulong GetTimeOff();

    void SaveDateOff(string dateOff);
    string GetDateOff();

    void SaveMaxLevel(int level);
    int GetMaxLevel();

    void SaveTreeOwn(int numTree);
    int GetTreeOwn();

    void SaveBonus(BonusData data);
    /// <summary>
    /// Bonus records are keyed by id and level together, while price and boost records use id
    /// alone.
    /// </summary>
    void CreateBonusSave(int id, int level);
    void SaveBonusInfo(int id, int level, string price, int bonus, System.Action callBack);
    void SaveBonusBought(int id, int level, bool bought, System.Action callBack);
    BonusData GetBonusData(int id, int level);

    void SaveTree(TreeData data);
    void CreateTreeSave();
    void AddTreeSaveInfo(int id, int level, string money, bool isTree, System.Action callBack);
    void SaveUnlockLocation(int id, bool isUnlock, System.Action callBack);
    /// <summary>
    /// Resets one tree by id, or all of them with the next method, where the callback may be left
    /// out.
    /// </summary>
    void ResetTreeSave(int id, System.Action callback = null);
    void ResetTreeSaveAll(System.Action callback = null);
    /// <summary>
    /// Trees come back as a whole list, not looked up by id.
    /// </summary>
    List<TreeData> GetTreeData();

    void SavePrice(PriceData data);
    void CreatePriceSave(int id, string basePrice);
    void SavePriceData(int id, string price, System.Action callBack);
    void SavePriceHighlight(int id, bool isHighlight);
    PriceData GetPriceData(int id);

    void SaveName(string name);
    string GetName();
    void SaveLevel(int level);
    int GetLevel();
    void SaveRank(int rank);
    int GetRank();
    void SaveSoundOption(bool sound);
    bool GetSoundOption();
    void SaveBGMOption(bool sound);
    bool GetBGMOption();
    void SaveFadeID(string fadeID);
    string GetFadeID();
    void SaveUserID(string userID);
    string GetUserID();
    void SaveDiamon(long numberDiamon);
    long GetDiamon();
    void SaveShovel(string numberShovel);
    string GetShovel();
    void SaveExp(int exp);
    int GetExp();
    void SaveVip(bool vip);
    bool GetVip();
    void SaveMaxPlaceValue(int value);
    int GetMaxPlaceValue();
    void SaveBonusProduct(int value);
    int GetBonusProduct();
    void SaveBonusDiscount(int value);
    int GetBonusDiscount();
    void SaveBoost(BoostData data);
    /// <summary>
    /// Takes a count rather than an id, unlike the other Create methods.
    /// </summary>
    void CreateBoostSave(int num);
    void SaveBoostInfo(int id, ulong time, ulong limitTime, bool bought, System.Action callBack);
    void SaveBoostPrice(int id, long price, System.Action callBack);
    BoostData GetBoostData(int id);
}
