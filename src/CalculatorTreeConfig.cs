using UnityEngine;

public class CalculatorTreeConfig : ScriptableObject
{
    public CalculatorTreeConfigData[] dataArray;

    public CalculatorTreeConfigData GetValueByLevel(int level)
    {
        return System.Array.Find(dataArray, d => d.Level == level);
    }
}

/// <summary>
/// Multipliers of the TreeConfig base figures for one plant level: Productvalue for the leaf
/// income, Time for the leaf cycle, Exp for the merge exp, Newprice for the pot price.
/// </summary>
[System.Serializable]
public class CalculatorTreeConfigData
{
    public int Level;
    public string Productvalue;
    public float Time;
    public int Exp;
    public string Newprice;
}
