/*
 * Tracks planting slots (LocationItems) across the shelves and how many plants occupy them. SetUp
 * must run first: it loads the saved plant count, numbers every slot from 1 in shelf order, and
 * locks or unlocks the last two slots. Only after that does Update keep numPlant equal to
 * MapsManager's plant list. CheckShelftToAddPlant picks a random free unlocked slot, while
 * GetLocationWithId and ResetLocation put restored plants and boxes back on their saved slot ids.
 */
using System.Collections.Generic;
using UnityEngine;
using Simple_Utility_Template;

public class ShelftManager : MonoBehaviour
{
    //public
    public static ShelftManager instance;
    public List<Transform> listShelft = new List<Transform>();
    public List<LocationItems> listLocation = new List<LocationItems>();
    //Private
    private Transform foundLocation;
    /// <summary>
    /// Plant count. The add, minus and reset paths write changes back through SaveTreeOwn.
    /// </summary>
    public int numPlant = 0;
    /// <summary>
    /// Number of usable slots. SetID counts every slot, and SetLocationMax then recounts only the
    /// unlocked ones.
    /// </summary>
    public int maxLocation = 0;
    private int id = 0;
    private bool setupDone = false;


    void Awake()
    {
        instance = this;
        setupDone = false;
    }

    public void SetUp()
    {
        numPlant = DataAPIManager.instance.GetTreeOwn();
        SetID();
        CheckLockLocation();
        setupDone = true;
    }

    /// <summary>
    /// Runs every frame once SetUp has finished. From then on MapsManager's plant list, not the
    /// saved value, decides numPlant.
    /// </summary>
    private void Update()
    {
        if (setupDone)
        {
            CountPlantAgain();
        }
    }

    public void CountPlantAgain()
    {
        if(numPlant != MapsManager.Instance.listPlant.Count)
        {
            numPlant = MapsManager.Instance.listPlant.Count;
        }
    }

    /// <summary>
    /// Ids follow shelf order, then each shelf's slot order, so two shelves of three slots get ids
    /// 1 to 6. Plants and boxes are matched to slots by these ids.
    /// </summary>
    public void SetID()
    {
        id = 0;
        foreach (Transform shelft in listShelft)
        {
            PlantsManager plantManager = shelft.GetComponent<PlantsManager>();
            foreach (LocationItems location in plantManager.listLocation )
            {
                id++;
                location.id = id;
                maxLocation++;
                listLocation.Add(location);
            }
        }
    }

    void SetLocationMax ()
    {
        maxLocation = 0;
        foreach (Transform shelft in listShelft)
        {
            PlantsManager plantManager = shelft.GetComponent<PlantsManager>();
            foreach (LocationItems location in plantManager.listLocation)
            {
                if (!location.isLock)
                {
                    maxLocation++;
                }
            }
        }
    }

    /// <summary>
    /// At map level 7 or higher, a non-VIP player loses the last two slots and a VIP gets them
    /// back. Below level 7 nothing changes, and maxLocation keeps the full count from SetID.
    /// </summary>
    public void CheckLockLocation()
    {
        bool isVip = LocalStatisticsTracker.Instance.Data.playerData.isVipUser;
        if (!isVip)
        {
            if (MapsManager.Instance.levelMap >= 7)
            {
                LockLocation();
            }
        }
        else
        {
            if (MapsManager.Instance.levelMap >= 7)
            {
                UnlockLocation();
            }
        }
    }

    /// <summary>
    /// Needs at least two registered slots, so SetID must run first. Afterwards maxLocation is
    /// recounted; for example, 6 slots with 2 locked gives 4.
    /// </summary>
    public void LockLocation()
    {
        listLocation[listLocation.Count - 1].isLock = true;
        listLocation[listLocation.Count - 1].Setup();
        listLocation[listLocation.Count - 2].isLock = true;
        listLocation[listLocation.Count - 2].Setup();
        SetLocationMax();
    }
    public void UnlockLocation()
    {
        listLocation[listLocation.Count - 1].isLock = false;
        listLocation[listLocation.Count - 1].Setup();
        listLocation[listLocation.Count - 2].isLock = false;
        listLocation[listLocation.Count - 2].Setup();
        SetLocationMax();
    }

    public Transform CheckShelftToAddPlant()
    {
        List < Transform > freeLocations = new List<Transform>();
        // The count check comes first. A free unlocked slot is then chosen uniformly, because
        // Random.Range with int arguments excludes the upper bound. The chosen slot is marked
        // taken and the new count saved at once.
        if(numPlant < maxLocation)
        {
            foreach (Transform shelft in listShelft)
            {
                PlantsManager plantManager = shelft.GetComponent<PlantsManager>();
                foreach (LocationItems location in plantManager.listLocation)
                {
                    if (!location.havePlant && !location.isLock)
                    {
                        foundLocation = location.transform;
                        freeLocations.Add(foundLocation);
                    }
                }
            }

            if (freeLocations.Count == 0)
                return null;
            //Set random location to plant
            int rd = Random.Range(0, freeLocations.Count);
            freeLocations[rd].GetComponent<LocationItems>().havePlant = true;
            numPlant++;
            DataAPIManager.instance.SaveTreeOwn(numPlant);
            return freeLocations[rd];
        }
        else
        {
            return null;
        }
      
    }

    /// <summary>
    /// Clears the flag on every slot, locked or not, and saves a count of zero.
    /// </summary>
    public void ResetLocationCheckPlant()
    {
        foreach (Transform shelft in listShelft)
        {
            PlantsManager plantManager = shelft.GetComponent<PlantsManager>();
            foreach (LocationItems location in plantManager.listLocation)
            {
                location.havePlant = false;
            }
        }
        numPlant = 0;
        DataAPIManager.instance.SaveTreeOwn(numPlant);
    }

    /// <summary>
    /// Marks the matched slot as taken as well as returning it. An unknown id returns null and
    /// changes nothing.
    /// </summary>
    public Transform GetLocationWithId(int id)
    {
        foreach (Transform shelft in listShelft)
        {
            PlantsManager plantManager = shelft.GetComponent<PlantsManager>();
            foreach (LocationItems location in plantManager.listLocation)
            {
                if(location.id == id)
                {
                    foundLocation = location.transform;
                    location.havePlant = true;
                    return foundLocation;
                }
            }
        }
        return null;
    }

    public void MinusTreeOwnNum()
    {
        numPlant--;
        DataAPIManager.instance.SaveTreeOwn(numPlant);
    }

    void OnApplicationQuit()
    {
        foreach (Transform shelft in listShelft)
        {
            PlantsManager plantManager = shelft.GetComponent<PlantsManager>();
            foreach (LocationItems location in plantManager.listLocation)
            {
            }
        }
    }

    /// <summary>
    /// Adds value to the saved place limit and asks MapsManager to rebuild the map. numPlant and
    /// maxLocation are not touched here.
    /// </summary>
    public void UnlockNewPlace(int value)
    {
        int maxValue = DataAPIManager.instance.GetMaxPlaceValue();
        maxValue += value;
        DataAPIManager.instance.SaveMaxPlaceValue(maxValue);
        MapsManager.Instance.ActiveMap();
    }

    /// <summary>
    /// Plants are matched on PlantControl.locationID and boxes on BoxControl.idLocation. The object
    /// is moved onto the slot with z set to 0, and the slot is marked taken. Objects with any other
    /// tag are left alone.
    /// </summary>
    public void ResetLocation(Transform plant)
    {
        foreach (Transform shelft in listShelft)
        {
            PlantsManager plantManager = shelft.GetComponent<PlantsManager>();
            foreach (LocationItems location in plantManager.listLocation)
            {
                if (plant.tag == "Plant")
                {
                    PlantControl plantControl = plant.GetComponent<PlantControl>();
                    if (plantControl.locationID == location.id)
                    {
                        plantControl.currentLocation = location.transform;
                        plant.position = new Vector3(plantControl.currentLocation.position.x, plantControl.currentLocation.position.y, 0);
                        location.havePlant = true;
                    }
                }
                else if (plant.tag == "Box")
                {
                    BoxControl box = plant.GetComponent<BoxControl>();
                    if (box.idLocation == location.id)
                    {
                        box.locationCreate = location.transform;
                        plant.position = new Vector3(location.transform.position.x, location.transform.position.y, 0);
                        location.havePlant = true;
                    }
                }
            }
        }
    }
}
