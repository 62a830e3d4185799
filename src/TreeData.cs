/// <summary>
/// One shelf slot, keyed by its location id. A slot holds something while level is above 0:
/// a plant of that grade when isTree, otherwise a box of that level.
/// </summary>
[System.Serializable]
public class TreeData
{
    public int id;
    public int level;
    public string money = "0";
    public bool isTree;
    public bool isUnlock;
}
