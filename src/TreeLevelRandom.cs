using UnityEngine;

public class TreeLevelRandom : ScriptableObject
{
    public TreeLevelRandomData[] dataArray;

    public TreeLevelRandomData GetInfoByLevel(int level)
    {
        return System.Array.Find(dataArray, d => d.Level == level);
    }
}

/// <summary>
/// For a player whose highest plant level is Level, a dropped box holds a plant of Minlevel to
/// Maxlevel.
/// </summary>
[System.Serializable]
public class TreeLevelRandomData
{
    public int Level;
    public int Minlevel;
    public int Maxlevel;
}
