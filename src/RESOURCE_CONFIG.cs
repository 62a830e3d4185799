using UnityEngine;

public class RESOURCE_CONFIG : ScriptableObject
{
    public RESOURCE_CONFIGData[] dataArray;
}

/// <summary>
/// An asset at Resources PATH/FILE_NAME. A preloaded sprite sheet is read at once; a preloaded
/// prefab or particle gets PRELOAD_COUNT pooled copies.
/// </summary>
[System.Serializable]
public class RESOURCE_CONFIGData
{
    public string PATH;
    public string FILE_NAME;
    public SimpleResourcesManager.DATA_TYPE DATA_TYPE;
    public bool PRELOAD;
    public int PRELOAD_COUNT;
}
