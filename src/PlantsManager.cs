/*
 * In Awake, fills listLocation with the LocationItems of each direct child of locations, in
 * hierarchy order.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlantsManager : MonoBehaviour
{
    [SerializeField]
    Transform locations;
    public List<LocationItems> listLocation = new List<LocationItems>();

    private void Awake()
    {
        foreach (Transform location in locations)
        {
            listLocation.Add(location.GetComponent<LocationItems>());
        }
    }
}
