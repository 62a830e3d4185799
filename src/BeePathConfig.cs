/*
 * Builds, trims, hides and clears the list of BeePathData children parented under this object;
 * BeeManager.SetPath picks entries from this list by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class BeePathConfig : MonoBehaviour
{
    public List<BeePathData> lsPath;

    public void AddPath()
    {
        GameObject go = new GameObject();
        BeePathData newPath = go.AddComponent<BeePathData>();
        lsPath.Add(newPath);
        // The name is set after adding, so the first path is "[@Path]1".
        go.name = "[@Path]" + lsPath.Count;
        go.transform.SetParent(transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
    }
    public void DeletePath()
    {
        if (lsPath.Count > 0)
        {
            // Destroys the last child, then drops its list entry, so the list and the children
            // stay aligned.
            DestroyImmediate(lsPath[lsPath.Count - 1].gameObject);
            lsPath.RemoveAt(lsPath.Count - 1);
        }
    }
    public void SetActiveFalse()
    {
        foreach(BeePathData path in lsPath)
        {
            path.gameObject.SetActive(false);
        }
    }
    public void ClearPath()
    {
        for(int i = 0; i < lsPath.Count; i++)
        {
            DestroyImmediate(lsPath[i].gameObject);
        }
        lsPath.Clear();
    }
}
