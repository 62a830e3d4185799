using UnityEngine;

public class TreeConfig : ScriptableObject
{
    public TreeConfigData[] dataArray;

    public TreeConfigData GetTreeInfoByID(int id)
    {
        return System.Array.Find(dataArray, d => d.ID == id);
    }
}

/// <summary>
/// Base figures of a tree; CalculatorTreeConfig scales them per plant level. Time and
/// Clickbonustime are seconds.
/// </summary>
[System.Serializable]
public class TreeConfigData
{
    public int ID;
    public string Basesun;
    public string Baseprice;
    public float Time;
    public int Exp;
    public float Clickbonustime;
}
