/*
 * Serializable data holder whose constructor stamps each new instance with a random GUID string.
 */
using UnityEngine;

[System.Serializable]
public class DataObject
{
    public string uuid;

    public DataObject()
    {
        uuid = System.Guid.NewGuid().ToString();
    }
}
