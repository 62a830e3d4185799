/*
 * Holds one flight path as two parallel lists: child transforms used as handles, and their cached
 * world positions, which BeeControl reads. AddPoint and DeletePoint change both lists together,
 * Awake refreshes the cached positions from the handles, and gizmos draw the path in the Scene
 * view.
 */
using System.Collections.Generic;
using UnityEngine;

public class BeePathData : MonoBehaviour
{
    public List<Vector3> lsPoint;
    public List<Transform> listPoint;

    private void Awake()
    {
        // Expects listPoint to hold at least as many entries as lsPoint, matched index for index.
        for (int i = 0; i < lsPoint.Count; i++)
        {
            if (lsPoint[i] != listPoint[i].position)
            {
                lsPoint[i] = listPoint[i].position;
            }
        }
    }
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        foreach (Transform t in listPoint)
        {
            Gizmos.DrawSphere(t.position, 0.2f);
        }
        Gizmos.color = Color.red;
        for (int i = 1; i < listPoint.Count; i++)
        {
            Gizmos.DrawLine(listPoint[i - 1].position, listPoint[i].position);
        }
    }
    public void AddPoint()
    {
        if(listPoint == null && lsPoint == null)
        {
            listPoint = new List<Transform>();
            lsPoint = new List<Vector3>();
        }

        GameObject go = new GameObject();
        go.transform.SetParent(transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        listPoint.Add(go.transform);
        lsPoint.Add(go.transform.position);
        
        go.name = "[@Point]" + listPoint.Count;
    }
    public void DeletePoint()
    {
        if(listPoint.Count > 0)
        {
            DestroyImmediate(listPoint[listPoint.Count - 1].gameObject);
            listPoint.RemoveAt(listPoint.Count - 1);
            // Both lists lose their last entry, so index i still pairs a handle with its position.
            lsPoint.RemoveAt(lsPoint.Count - 1);
        }
    }
}
