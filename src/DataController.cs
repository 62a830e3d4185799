/*
 * Keeps the whole player save in memory as one PlayerData object. InitData loads it from the JSON
 * file or makes a new one, the getters and setters read and change that object, and only
 * SaveLocalData writes it back by replacing the file. Every accessor reads data, so InitData must
 * run first. The bonus, tree, price and boost lists hold one entry per key, which is id and level
 * for bonuses and id for the rest. Bonus and tree lookups add a missing entry, while price and
 * boost lookups return null. Callbacks run at once, right after the change in memory, and do not
 * wait for a disk write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Holds the player's save in memory and reads or writes it as one JSON file in the data folder.
/// </summary>
public class DataController : PlayerDataAccessInterface
{
    private PlayerData data;

    // The whole save is one JSON document under the root key (PathData.root_db); the finer keys
    // name its parts and need no file of their own.
    private string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, PathData.root_db + ".json"); }
    }

    public void InitData()
    {
        // Cleared first so nothing from an earlier load survives. With no file, or when FromJson
        // gives null, a new save is made, so data is set whenever this returns normally.
        data = null;
        if (File.Exists(FilePath))
        {
            data = JsonUtility.FromJson<PlayerData>(File.ReadAllText(FilePath));
        }
        if (data == null)
        {
            CreateNewData();
        }
    }

    /// <summary>
    /// Writes the whole save on each call and overwrites the file. CreateDirectory does nothing
    /// when the folder already exists. Before InitData there is nothing to write, so it just
    /// returns.
    /// </summary>
    public void SaveLocalData()
    {
        if (data == null)
        {
            return;
        }
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonUtility.ToJson(data));
    }

    public void CreateNewData()
    {
        data = new PlayerData();
        // Stamped in the invariant culture's format, so the text does not depend on the device's
        // culture.
        data.playerInfo.dateOff = DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture);
        // A new save gets boost entries with ids 0 to 3, so GetBoostData finds them. A loaded save
        // gets none added here.
        for (int i = 0; i < 4; i++)
        {
            CreateBoostSave(i);
        }
    }

    public PlayerInfo GetPlayerInfo()
    {
        return data.playerInfo;
    }

    /// <summary>
    /// Returns the live object, so changes made through it go into the next SaveLocalData.
    /// </summary>
    public PlayerData GetData()
    {
        return data;
    }

    /// <summary>
    /// These setters only change memory. Money, maxMoney, sunPerSecond and shovel are kept as
    /// number strings.
    /// </summary>
    public void SaveMoney(string numberGold) { data.playerInfo.money = numberGold; }
    public string GetMoney() { return data.playerInfo.money; }
    public void SaveMaxMoney(string maxMoney) { data.playerInfo.maxMoney = maxMoney; }
    public string GetMaxMoney() { return data.playerInfo.maxMoney; }
    public void SaveSunPerSecond(string sun) { data.playerInfo.sunPerSecond = sun; }
    public string GetSunPerSecond() { return data.playerInfo.sunPerSecond; }
    public void SaveTimeOff(ulong timeOff) { data.playerInfo.timeOff = timeOff; }
    public ulong GetTimeOff() { return data.playerInfo.timeOff; }
    public void SaveDateOff(string dateOff) { data.playerInfo.dateOff = dateOff; }
    public string GetDateOff() { return data.playerInfo.dateOff; }
    public void SaveMaxLevel(int level) { data.playerInfo.maxLevel = level; }
    public int GetMaxLevel() { return data.playerInfo.maxLevel; }
    public void SaveTreeOwn(int numTree) { data.playerInfo.treeOwn = numTree; }
    public int GetTreeOwn() { return data.playerInfo.treeOwn; }
    public void SaveName(string name) { data.playerInfo.name = name; }
    public string GetName() { return data.playerInfo.name; }
    public void SaveLevel(int level) { data.playerInfo.level = level; }
    public int GetLevel() { return data.playerInfo.level; }
    public void SaveRank(int rank) { data.playerInfo.rank = rank; }
    public int GetRank() { return data.playerInfo.rank; }
    public void SaveSoundOption(bool sound) { data.playerInfo.sound = sound; }
    public bool GetSoundOption() { return data.playerInfo.sound; }
    public void SaveBGMOption(bool sound) { data.playerInfo.bgm = sound; }
    public bool GetBGMOption() { return data.playerInfo.bgm; }
    public void SaveFadeID(string fadeID) { data.playerInfo.fadeID = fadeID; }
    public string GetFadeID() { return data.playerInfo.fadeID; }
    public void SaveUserID(string userID) { data.playerInfo.userID = userID; }
    public string GetUserID() { return data.playerInfo.userID; }
    public void SaveDiamon(long numberDiamon) { data.playerInfo.diamon = numberDiamon; }
    public long GetDiamon() { return data.playerInfo.diamon; }
    public void SaveShovel(string numberShovel) { data.playerInfo.shovel = numberShovel; }
    public string GetShovel() { return data.playerInfo.shovel; }
    public void SaveExp(int exp) { data.playerInfo.exp = exp; }
    public int GetExp() { return data.playerInfo.exp; }
    public void SaveVip(bool vip) { data.playerInfo.vip = vip; }
    public bool GetVip() { return data.playerInfo.vip; }
    public void SaveMaxPlaceValue(int value) { data.playerInfo.maxPlaceValue = value; }
    public int GetMaxPlaceValue() { return data.playerInfo.maxPlaceValue; }
    public void SaveBonusProduct(int value) { data.playerInfo.bonusProduct = value; }
    public int GetBonusProduct() { return data.playerInfo.bonusProduct; }
    public void SaveBonusDiscount(int value) { data.playerInfo.bonusDiscount = value; }
    public int GetBonusDiscount() { return data.playerInfo.bonusDiscount; }

    #region Bonus
    public void SaveBonus(BonusData bonusData)
    {
        // Drops every entry with the same id and level before adding, so one entry per key
        // remains, now at the end of the list.
        data.bonus.RemoveAll(b => b.id == bonusData.id && b.level == bonusData.level);
        data.bonus.Add(bonusData);
    }

    public void CreateBonusSave(int id, int level)
    {
        // Does nothing when the entry exists. A new one starts with price "0" and not bought.
        if (data.bonus.Find(b => b.id == id && b.level == level) == null)
        {
            data.bonus.Add(new BonusData() { id = id, level = level });
        }
    }

    public void SaveBonusInfo(int id, int level, string price, int bonus, Action callBack)
    {
        // Goes through GetBonusData, so a missing id and level is created rather than failing.
        BonusData bonusData = GetBonusData(id, level);
        bonusData.price = price;
        bonusData.bonus = bonus;
        callBack?.Invoke();
    }

    public void SaveBonusBought(int id, int level, bool bought, Action callBack)
    {
        GetBonusData(id, level).isBought = bought;
        callBack?.Invoke();
    }

    /// <summary>
    /// Creates the entry when missing: upgrade buttons read the level below theirs, which may come
    /// later in the config.
    /// </summary>
    public BonusData GetBonusData(int id, int level)
    {
        CreateBonusSave(id, level);
        return data.bonus.Find(b => b.id == id && b.level == level);
    }
    #endregion

    #region Tree
    public void SaveTree(TreeData treeData)
    {
        // The same replace-by-key as SaveBonus, keyed by id alone.
        data.trees.RemoveAll(t => t.id == treeData.id);
        data.trees.Add(treeData);
    }

    public void CreateTreeSave()
    {
        // GetTreeSlot adds to data.trees, so the list must exist before the first tree save.
        if (data.trees == null)
        {
            data.trees = new List<TreeData>();
        }
    }

    public void AddTreeSaveInfo(int id, int level, string money, bool isTree, Action callBack)
    {
        // GetTreeSlot adds a slot for an unknown id: id 7 on an empty list gives one slot with id
        // 7, then filled here.
        TreeData treeData = GetTreeSlot(id);
        treeData.level = level;
        treeData.money = money;
        treeData.isTree = isTree;
        callBack?.Invoke();
    }

    public void SaveUnlockLocation(int id, bool isUnlock, Action callBack)
    {
        GetTreeSlot(id).isUnlock = isUnlock;
        callBack?.Invoke();
    }

    public void ResetTreeSave(int id, Action callback = null)
    {
        TreeData treeData = data.trees.Find(t => t.id == id);
        // An id with no slot is left alone and no slot is added, but the callback still runs.
        if (treeData != null)
        {
            ClearSlot(treeData);
        }
        callback?.Invoke();
    }

    public void ResetTreeSaveAll(Action callback = null)
    {
        // Clears every slot but keeps each in the list, along with its unlock state.
        foreach (TreeData treeData in data.trees)
        {
            ClearSlot(treeData);
        }
        callback?.Invoke();
    }

    public List<TreeData> GetTreeData()
    {
        return data.trees;
    }

    private TreeData GetTreeSlot(int id)
    {
        TreeData treeData = data.trees.Find(t => t.id == id);
        if (treeData == null)
        {
            treeData = new TreeData() { id = id };
            data.trees.Add(treeData);
        }
        return treeData;
    }

    private void ClearSlot(TreeData treeData)
    {
        // Leaves id and isUnlock as they were, so an unlocked place stays unlocked when it is
        // emptied.
        treeData.level = 0;
        treeData.money = "0";
        treeData.isTree = false;
    }
    #endregion

    #region Price
    public void SavePrice(PriceData priceData)
    {
        data.prices.RemoveAll(p => p.id == priceData.id);
        data.prices.Add(priceData);
    }

    public void CreatePriceSave(int id, string basePrice)
    {
        // Only adds a missing entry. An existing one keeps its saved basePrice even when a
        // different one is passed.
        if (GetPriceData(id) == null)
        {
            data.prices.Add(new PriceData() { id = id, basePrice = basePrice });
        }
    }

    public void SavePriceData(int id, string price, Action callBack)
    {
        // GetPriceData adds nothing, so the id needs an entry from CreatePriceSave first.
        GetPriceData(id).price = price;
        callBack?.Invoke();
    }

    public void SavePriceHighlight(int id, bool isHighlight)
    {
        // Same precondition as SavePriceData: the entry must already exist.
        GetPriceData(id).isHighlight = isHighlight;
    }

    public PriceData GetPriceData(int id)
    {
        return data.prices.Find(p => p.id == id);
    }
    #endregion

    #region Boost
    public void SaveBoost(BoostData boostData)
    {
        // Replaces by id, like SavePrice.
        data.boost.RemoveAll(b => b.id == boostData.id);
        data.boost.Add(boostData);
    }

    public void CreateBoostSave(int num)
    {
        if (GetBoostData(num) == null)
        {
            data.boost.Add(new BoostData() { id = num });
        }
    }

    public void SaveBoostInfo(int id, ulong time, ulong limitTime, bool bought, Action callBack)
    {
        // GetBoostData adds nothing, so the id needs an entry from CreateBoostSave. Ids 0 to 3
        // have one in a new save.
        BoostData boostData = GetBoostData(id);
        boostData.time = time;
        boostData.limitTime = limitTime;
        boostData.bought = bought;
        callBack?.Invoke();
    }

    public void SaveBoostPrice(int id, long price, Action callBack)
    {
        GetBoostData(id).gemPrice = price;
        callBack?.Invoke();
    }

    public BoostData GetBoostData(int id)
    {
        // Returns null when no entry has this id.
        return data.boost.Find(b => b.id == id);
    }
    #endregion
}
