/*
 * Holds a level, two ad save times and an ads flag as inspector-visible fields.
 */
using System;
using Simple_Utility_Template;
using UnityEngine;

[Serializable]
public class SaveAdsActionInfo : MonoBehaviour
{
    public int level;
    public double timeOnAdsSave;
    public double timeOffAdsSave;
    public bool isAds;
}
