using System;
using frame8.ScrollRectItemsAdapter.Util;
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// Serializable so the adapter settings appear in the Unity inspector; rows are typed as
/// LeaderBoardSlot.
/// </summary>
[Serializable]
public class LeaderBoardParams : BaseParamsWithPrefabAndLazyData<LeaderBoardSlot>
{

}
