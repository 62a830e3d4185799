using UnityEngine;

public class BONUS_CONFIG : ScriptableObject
{
    public BONUS_CONFIGData[] dataArray;

    public BONUS_CONFIGData GetBonusByIdAndLevel(int id, int level)
    {
        return System.Array.Find(dataArray, d => d.UPDATEID == id && d.Level == level);
    }

    public int GetLevelMaxOfBonus(GameDefine.UpdateID id)
    {
        int max = 0;
        for (int i = 0; i < dataArray.Length; i++)
        {
            if (dataArray[i].UPDATEID == (uint)id && dataArray[i].Level > max)
                max = dataArray[i].Level;
        }
        return max;
    }
}

/// <summary>
/// One upgrade level: UPDATEID is a GameDefine.UpdateID value, Price is in shovels, Benefit is the
/// percent the upgrade gives once this level is bought.
/// </summary>
[System.Serializable]
public class BONUS_CONFIGData
{
    public uint UPDATEID;
    public int Level;
    public string Price;
    public float Benefit;
}
