/*
 * Gives the rest of the game one static entry point to saved player data, with every getter and
 * setter forwarding to a single DataController created in Awake. Writing to local storage happens
 * separately: on a timer checked in each LateUpdate, through ForceSave, when the app pauses and
 * when it quits. InitData must finish before other callers read values, which the boot sequence
 * arranges by waiting on its callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DataAPIManager : MonoBehaviour
{
    private DataController dataController;
    /// <summary>
    /// Set in Awake. The last instance to wake replaces any earlier one, and the field is null
    /// until an Awake has run.
    /// </summary>
    public static DataAPIManager instance;
    /// <summary>
    /// Measured in minutes, since LateUpdate compares it against TotalMinutes.
    /// </summary>
    private float frequencySaveDataTime = 3;
    /// <summary>
    /// Starts at the time the component is created, so the first periodic save comes about three
    /// minutes after that, not at startup.
    /// </summary>
    private DateTime lastSaveDataTime = DateTime.UtcNow;
    private void Awake()
    {
        dataController = new DataController();
        instance = this;
    }

    /// <summary>
    /// Runs synchronously: the callback is invoked before InitData returns, and is skipped when it
    /// is null.
    /// </summary>
    public void InitData(Action callback)
    {
        dataController.InitData();
        callback?.Invoke();
    }

    public PlayerInfo GetPlayerInfo()
    {
        return dataController.GetPlayerInfo();
    }

    /// <summary>
    /// Money values travel as strings here, and this class does no parsing or checking of them.
    /// </summary>
    public void SaveMoney(string numberMoney)
    {
        dataController.SaveMoney(numberMoney);
    }

    public string GetMoney()
    {
        return dataController.GetMoney();
    }

    public void SaveMaxMoney(string maxMoney)
    {
        dataController.SaveMaxMoney(maxMoney);
    }

    public string GetMaxMoney()
    {
        return dataController.GetMaxMoney();
    }

    public void SaveSunPerSecond(string sun)
    {
        dataController.SaveSunPerSecond(sun);
    }

    public string GetSunPerSecond()
    {
        return dataController.GetSunPerSecond();
    }

	public void SaveTimeOff(ulong timeOff)
	{
		dataController.SaveTimeOff(timeOff);
	}

	public ulong GetTimeOff()
	{
		return dataController.GetTimeOff();
	}
	public void SaveDateOff(string date)
	{
		dataController.SaveDateOff(date);
	}

	public string GetDateOff()
	{
		return dataController.GetDateOff();
	}

	public void SaveMaxLevel(int level)
	{
		dataController.SaveMaxLevel(level);
	}

	public int GetMaxLevel()
	{
		return dataController.GetMaxLevel();
	}

	public void SaveTreeOwn(int trees)
	{
		dataController.SaveTreeOwn(trees);
	}

	public int GetTreeOwn()
	{
		return dataController.GetTreeOwn();
	}

	public void SaveBonus(BonusData data)
	{
		dataController.SaveBonus(data);
	}

	/// <summary>
	/// Forwards to CreateBonusSave; the method names differ between the two classes.
	/// </summary>
	public void CreateBonusData(int id, int level)
	{
		dataController.CreateBonusSave(id, level);
	}
	public void SaveBonusInfo(int id, int level, string price, int bonus, Action callback = null)
	{
		dataController.SaveBonusInfo(id , level , price , bonus, callback);
	}
	public void SaveBonusBought(int id, int level, bool bought, Action callback = null)
	{
		dataController.SaveBonusBought(id, level, bought, callback);
	}

	public BonusData GetBonusData(int id, int level)
	{
		return dataController.GetBonusData(id, level);
	}

	public void SaveTree(TreeData data)
	{
		dataController.SaveTree(data);
	}

	/// <summary>
	/// Forwards to AddTreeSaveInfo and passes the optional callback through unchanged.
	/// </summary>
	public void SaveTreeInfo(int id, int level, string money, bool isTree, Action callback = null)
	{
		dataController.AddTreeSaveInfo(id, level, money, isTree, callback);
	}

	public void SaveUnlockLocation(int id, bool isUnlock, Action callback = null)
	{
		dataController.SaveUnlockLocation(id, isUnlock, callback);
	}


	public void ResetSaveTree(int id, Action callback = null)
	{
		dataController.ResetTreeSave(id, callback);
	}

	/// <summary>
	/// Resets tree saves for every id; to reset a single id, use ResetSaveTree instead.
	/// </summary>
	public void ResetTreeSaveAll(Action callback = null)//Full reset
	{
		dataController.ResetTreeSaveAll(callback);
	}

	public List<TreeData> GetTreeData()
	{
		return dataController.GetTreeData();
	}

	public void CreatePriceSaveData(int id, string basePrice)
	{
		dataController.CreatePriceSave(id, basePrice);
	}

	public void SavePriceData(int id, string price, Action callback = null)
	{
		dataController.SavePriceData(id, price, callback);
	}

	public void SavePriceHighlight(int id, bool isHighlight)
	{
		dataController.SavePriceHighlight(id, isHighlight);
	}

	public PriceData GetPriceData(int id)
	{
		return dataController.GetPriceData(id);
	}

	public void SaveName(string name)
    {
        dataController.SaveName(name);
    }

    public string GetName()
	{
        return dataController.GetName();
    }
    public void SaveLevel(int level)
    {
        dataController.SaveLevel(level);
    }

    public int GetLevel()
	{
        return dataController.GetLevel();
	}

	public void SaveRank(int rank)
	{
		dataController.SaveRank(rank);
	}

	public int GetRank()
	{
		return dataController.GetRank();
	}


	public void SaveSound(bool sound)
	{
        dataController.SaveSoundOption(sound);
	}

	/// <summary>
	/// Read at boot, where a false value switches off sound effects.
	/// </summary>
	public bool GetSound()
	{
        return dataController.GetSoundOption();
	}
	public void SaveBGM(bool sound)
	{
		dataController.SaveBGMOption(sound);
	}
	/// <summary>
	/// Read at boot, where a false value switches off background music.
	/// </summary>
	public bool GetBGM()
	{
		return dataController.GetBGMOption();
	}
	public void SaveFadeID(string fadeID)
    {
        dataController.SaveFadeID(fadeID);
    }

    public string GetFadeID()
	{
        return dataController.GetFadeID();
    }

    public void SaveUserID(string userID)
    {
        dataController.SaveUserID(userID);
    }

    public string GetUserID()
    {
       return dataController.GetUserID();
    }


	public void SaveDiamon(long diamon)
	{
		dataController.SaveDiamon(diamon);
	}

	public long GetDiamon()
	{
		return dataController.GetDiamon();
	}

	public void SaveShovel(string shovel)
	{
		dataController.SaveShovel(shovel);
	}

	public string GetShovel()
	{
		return dataController.GetShovel();
	}

	public void SaveExp(int exp)
	{
		dataController.SaveExp(exp);
	}

	public int GetExp()
	{
		return dataController.GetExp();
	}

	public void SaveVip(bool vip)
	{
		dataController.SaveVip(vip);
	}

	public bool GetVip()
	{
		return dataController.GetVip();
	}

	public void SaveMaxPlaceValue(int value)
	{
		dataController.SaveMaxPlaceValue(value);
	}

	public int GetMaxPlaceValue()
	{
		return dataController.GetMaxPlaceValue();
	}

	public void SaveBonusProduct(int value)
	{
		dataController.SaveBonusProduct(value);
	}

	public int GetBonusProduct()
	{
		return dataController.GetBonusProduct();
	}

	public void SaveBonusDiscount(int value)
	{
		dataController.SaveBonusDiscount(value);
	}

	public int GetBonusDiscount()
	{
		return dataController.GetBonusDiscount();
	}

	public void SaveBoost(BoostData data)
	{
		dataController.SaveBoost(data);
	}

	public void SaveBoostInfo(int id, ulong time, ulong limitTime, bool bought, Action callback = null)
	{
		dataController.SaveBoostInfo(id, time, limitTime, bought, callback);
	}

	public void SaveBoostPrice(int id, long price, Action callBack = null)
	{
		dataController.SaveBoostPrice(id, price, callBack);
	}

	public BoostData GetBoostData(int id)
	{
		return dataController.GetBoostData(id);
	}

    /// <summary>
    /// None of the setters above writes to storage from this class; this check calls SaveLocalData
    /// once more than frequencySaveDataTime minutes have passed. With 3, a save happens on the
    /// first LateUpdate after slightly more than three minutes, and then the timer restarts.
    /// </summary>
    public void LateUpdate()
    {
        var diff = DateTime.UtcNow.Subtract(lastSaveDataTime);
        if (diff.TotalMinutes > frequencySaveDataTime)
        {
            dataController.SaveLocalData();
            lastSaveDataTime = DateTime.UtcNow;
        }
       
    }
    /// <summary>
    /// Also resets the timer, so a periodic save does not follow right after a forced one.
    /// </summary>
    public void ForceSave()
    {
        dataController.SaveLocalData();
        lastSaveDataTime = DateTime.UtcNow;
    }
    private void OnApplicationPause(bool pause)
    {
        // Saves only when pausing, not when resuming. Resetting the timer avoids a second save
        // soon after the app returns.
        if (pause)
        {
            dataController.SaveLocalData();
            lastSaveDataTime = DateTime.UtcNow;
        }
    }
    private void OnApplicationQuit()
	{
		dataController.SaveLocalData();
	}
}
