using UnityEngine;

public class TreeConfig : ScriptableObject
{
    public TreeConfigData[] dataArray;

    public TreeConfigData GetTreeInfoByID(int id)
    {
        for (int i = 0; i < dataArray.Length; i++)
        {
            if (dataArray[i].ID == id)
                return dataArray[i];
        }
        return null;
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
