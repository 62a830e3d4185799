/*
 * Moves the fairy between random points and drops money behind it. Update starts a new tween
 * whenever the fairy is idle, and the tween's callback sets it idle again. A frame counter spawns
 * one pooled drop every five frames.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class MoneyFairy : MonoBehaviour
{
  private GameObject dropMoneyPrototype;

  private float minY;

  private float maxY;

  private Bounds objectBound;

  /// <summary>
  /// Trace: a spawn sets the counter to 0 and Update raises it to 1; at 5 the flag clears, so the
  /// next frame spawns again.
  /// </summary>
  private int delayFrameToDropMoney = 5;

  private int countFrameDrop;

  private bool hasDropMoney;

  private FairyState currentState;

  private void Awake()
  {
    this.dropMoneyPrototype = Resources.Load("IngameObject/DropMoney") as GameObject;
    this.objectBound = UtilityHandler.GetObjectBound(this.gameObject);
    this.minY = -1.5f;
    this.maxY = 3f;
    this.currentState = FairyState.IDLE;
  }

  private void Update()
  {
    if (this.currentState == FairyState.IDLE)
      this.Fly();
    if (!this.hasDropMoney)
      this.SpawnDropMoney();
    ++this.countFrameDrop;
    if (this.countFrameDrop < this.delayFrameToDropMoney)
      return;
    this.hasDropMoney = false;
  }

  private void Fly()
  {
    this.currentState = FairyState.FLYING;
    Vector3 leftOutside = UtilityHandler.GetOutSideCameraViewPosition(UtilityHandler.Direction_Define.LEFT, this.gameObject);
    Vector3 rightOutside = UtilityHandler.GetOutSideCameraViewPosition(UtilityHandler.Direction_Define.RIGHT, this.gameObject);
    // Targets are inset by the fairy's bounds width from the left and right positions given for
    // outside the view.
    float minThreshold = leftOutside.x + this.objectBound.size.x;
    float maxThreshold = rightOutside.x - this.objectBound.size.x;
    Vector3 targetPosition = new Vector3(UnityEngine.Random.Range(minThreshold, maxThreshold), UnityEngine.Random.Range(this.minY, this.maxY));
    UtilityHandler.MoveDOTweenSpline(this.gameObject, targetPosition, 1f, UtilityHandler.Direction_Define.LEFT, 3f, Ease.InOutQuad, () =>
    {
        this.currentState = FairyState.IDLE;
    });
  }

  private void SpawnDropMoney()
  {
    this.hasDropMoney = true;
    this.countFrameDrop = 0;
    float scatter = 0.4f;
    GameObject nextObject = CFX_SpawnSystem.GetNextObject(this.dropMoneyPrototype);
    Vector3 position = this.transform.position;
    // Drops scatter up to 0.4 units either side, on x only.
    position.x += UnityEngine.Random.Range(-scatter, scatter);
    nextObject.transform.position = position;
  }

  private enum FairyState
  {
    IDLE,
    FLYING,
  }
}
