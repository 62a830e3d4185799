/*
 * Keeps a fixed pool of plant objects, created inactive in Start, each with sorting order 0.
 * SpawnObject walks the ring from just after the last slot it handed out and takes the first
 * inactive entry, so live plants are not reused. DeSpawn puts a plant back with sorting order 0
 * and gravity scale 2, so the next spawn starts from those values.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolPlant : MonoBehaviour
{
    public static PoolPlant instance;

    [SerializeField]
    private Transform prefabsPool;
    [SerializeField]
    private int maxObject;

    private List<GameObject> lsPool = new List<GameObject>();
    private int currentIndex = -1;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        for (int i = 0; i < maxObject; i++)
        {
            Transform go = Instantiate(prefabsPool, Vector3.zero, Quaternion.identity, transform);
            lsPool.Add(go.gameObject);
            go.GetComponent<SpriteRenderer>().sortingOrder = 0;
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
        while (lsPool[currentIndex].activeSelf == true)
        {
            currentIndex++;
            if (currentIndex >= lsPool.Count)
            {
                currentIndex = 0;
            }
        }

        GameObject spawned = lsPool[currentIndex];
        spawned.SetActive(true);

        return spawned;
    }

    public void DeSpawn(GameObject go)
    {
        if(lsPool.Contains(go) == true)
        {
            go.SetActive(false);
            go.GetComponent<SpriteRenderer>().sortingOrder = 0;
            // The prefab must carry a SpriteRenderer and a Rigidbody2D, because both are read on
            // pooled objects here.
            go.GetComponent<Rigidbody2D>().gravityScale = 2;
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
