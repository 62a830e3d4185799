/*
 * Holds a leaf slot's id and whether a leaf occupies it.
 */
using UnityEngine;

public class LocationLeafItems : MonoBehaviour
{
  public int id;
  public bool haveLeaf;
}
