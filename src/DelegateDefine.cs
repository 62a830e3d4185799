/*
 * Declares the delegate signatures used as callback and event types, such as level changes, box
 * openings with a value and a Transform, drag and button toggles, purchases by integer id, boost
 * changes by GameDefine.BoostID, and a path ending.
 */
using DG.Tweening;
using UnityEngine;

public delegate void LevelHandle(int level);
public delegate void OpenBoxHandle(int value, Transform location);
public delegate void OpenLevelUpHandle();
public delegate void CloseLevelUpHandle();
public delegate void GetRewardBoostHandle(int id);
public delegate void DragHandle(bool value);
public delegate void BuyTimeSunHandle();
public delegate void BuyBoostHandle(int id);
public delegate void OfferBuyBoostHandle(int id);
public delegate void BtnBoostFreeHandle(bool value);
public delegate void BoostActiveHandle(GameDefine.BoostID id);
public delegate void BoostUnactiveHandle(GameDefine.BoostID id);
public delegate void LevelHandel(int level);

public delegate void EndPathHandle();
