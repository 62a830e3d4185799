/*
 * Owns a single bee, loaded from the Resources prefab "Prefab/Bee" and reused for every flight,
 * and starts and ends flights on paths taken from beePath by index.
 */
using Simple_Utility_Template;
using UnityEngine;

public class BeeManager : Singleton_Template<BeeManager>
{
    public event EndPathHandle OnEndPathHandle;
    public BeePathConfig beePath;
    public bool haveBee;

    GameObject beePrefab;
    GameObject bee;

    public BeePathData currentPath;

    private void Awake()
    {
        beePrefab = Resources.Load("Prefab/Bee", typeof(GameObject)) as GameObject;
        bee = Instantiate(beePrefab);
        bee.SetActive(false);
        haveBee = false;
    }

    public void SetPath(int index)
    {
        currentPath = beePath.lsPath[index];
        // Activating the path first lets its Awake, on its first activation, refresh lsPoint from
        // the point transforms before Setup copies them.
        currentPath.gameObject.SetActive(true);
        bee.GetComponent<BeeControl>().Setup(currentPath);
        bee.transform.position = currentPath.lsPoint[0];
        bee.SetActive(true);
        haveBee = true;
    }

    public void EndOfPath()
    {
        currentPath.gameObject.SetActive(false);
        bee.SetActive(false);
        currentPath = null;

        haveBee = false;

        if (OnEndPathHandle != null)
            OnEndPathHandle();
    }



}
