// Stand-in for Cartoon FX's CFX_SpawnSystem: a pool of Instantiate'd copies per prefab under a DontDestroyOnLoad host.
using System.Collections.Generic;
using UnityEngine;

public class CFX_SpawnSystem : MonoBehaviour
{
    static CFX_SpawnSystem instance;
    readonly Dictionary<int, List<GameObject>> pools = new Dictionary<int, List<GameObject>>();

    // An inactive copy of the prefab is reused; a new copy is made when all are in use.
    public static GameObject GetNextObject(GameObject sourceObj, bool activateObject = true)
    {
        if (instance == null)
        {
            var host = new GameObject("CFX_SpawnSystem");
            DontDestroyOnLoad(host);
            instance = host.AddComponent<CFX_SpawnSystem>();
        }
        int id = sourceObj.GetInstanceID();
        if (!instance.pools.TryGetValue(id, out List<GameObject> pool))
            instance.pools[id] = pool = new List<GameObject>();
        pool.RemoveAll(o => o == null);
        GameObject next = pool.Find(o => !o.activeSelf);
        if (next == null)
        {
            next = Instantiate(sourceObj, instance.transform);
            pool.Add(next);
        }
        if (next.activeSelf != activateObject) next.SetActive(activateObject);
        return next;
    }
}
