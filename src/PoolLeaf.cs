/*
 * Keeps a fixed ring of leaf objects, created inactive as children of this object in Start and
 * handed out in turn by SpawnObject. The next slot is taken even if it is still active. So once
 * more than maxObject leaves are out, the oldest one is reused where it stands.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolLeaf : MonoBehaviour
{
    public static PoolLeaf instance;

    [SerializeField]
    private Transform prefabsPool;
    [SerializeField]
    private int maxObject;

    private List<GameObject> lsPool = new List<GameObject>();
    private int currentIndex = -1;

    void Awake()
    {
        // The last Awake to run sets the static instance.
        instance = this;
    }

    void Start()
    {
        for (int i = 0; i < maxObject; i++)
        {
            Transform go = Instantiate(prefabsPool, Vector3.zero, Quaternion.identity, transform);
            lsPool.Add(go.gameObject);
            go.gameObject.SetActive(false);
        }
    }

    public GameObject SpawnObject()
    {
        currentIndex++;
        if (currentIndex >= lsPool.Count)
        {
            currentIndex = 0;
        }

        GameObject spawned = lsPool[currentIndex];
        spawned.SetActive(true);

        return spawned;
    }

    public void DeSpawn(GameObject go)
    {
        if (lsPool.Contains(go) == true)
        {
            go.SetActive(false);
        }
    }

    public void DeSpawnAll()
    {
        for (int i = 0; i < lsPool.Count; i++)
        {
            lsPool[i].SetActive(false);
        }
    }

}
