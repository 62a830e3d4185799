/*
 * Singleton that shows only the map for the saved level and tracks the plants under the gameplay
 * root. ActiveMap enables child levelMap-1, sets up its shelf, re-seats the listed plants and
 * keeps that shelf as currentShelft. CheckListPlant rebuilds listPlant from the gameplay children.
 */
using System.Collections.Generic;
using Simple_Utility_Template;
using UnityEngine;

public class MapsManager : Singleton_Template<MapsManager>
{
  public List<Transform> listPlant = new List<Transform>();
  [SerializeField]
  private Transform gameplayManager;
  public int levelMap;
  public Sprite pot;
  public Sprite potVip;
  public ShelftManager currentShelft;

  private void Start() => this.ActiveMap();

  public void ActiveMap()
  {
    this.levelMap = DataAPIManager.instance.GetMaxPlaceValue() ;
    for (int index = 0; index < this.transform.childCount; ++index)
    {
      // Levels are 1-based, so level 2 shows child 1; a value outside the child range hides every
      // map and leaves currentShelft unchanged.
      if (index == this.levelMap - 1)
      {
        this.transform.GetChild(index).gameObject.SetActive(true);
        this.transform.GetChild(index).GetComponent<ShelftManager>().SetUp();
        this.CheckAgainLocation(this.transform.GetChild(index).GetComponent<ShelftManager>());
        this.currentShelft = this.transform.GetChild(index).GetComponent<ShelftManager>();
        continue;
      }
      this.transform.GetChild(index).gameObject.SetActive(false);
    }
  }

  public void ClearList() => this.CheckListPlant();

  public void CheckAgainLocation(ShelftManager shelft)
  {
    foreach (Transform plant in this.listPlant)
      shelft.ResetLocation(plant);
  }

  public void CheckListPlant()
  {
    this.listPlant.Clear();
    for (int index = 0; index < this.gameplayManager.childCount; ++index)
      this.listPlant.Add(this.gameplayManager.GetChild(index));
  }
}
