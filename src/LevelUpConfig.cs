using UnityEngine;

/// <summary>
/// Loaded with the other configs; the level-up rewards themselves live in LEVEL_CONFIG.
/// </summary>
public class LevelUpConfig : ScriptableObject
{
    public LevelUpConfigData[] dataArray;
}

[System.Serializable]
public class LevelUpConfigData
{
    public int Level;
}
