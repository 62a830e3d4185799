/// <summary>
/// Numbers the dialog screens from 1 and the view screens from 0, each with a closing COUNT entry.
/// </summary>
public enum DialogIndex
{
    uiEarning_Offline = 1,
    uiGarden_Profile = 2,
    uiShop_Shovel = 3,
    uiShop_Gem = 4,
    uiSpecials = 5,
    uiLeaderBoard = 6,
    uiLevel_Up = 7,
    uiNew = 8,
    uiPromotion = 9,
    uiReward = 10,
    uiLoading = 11,
    uiConfirm = 12,
    uiRating = 13,
    uiUnlock = 14,
    uiOffer = 15,
    uiUpgrade =16,
    /// <summary>
    /// COUNT is one past the highest dialog value, 16.
    /// </summary>
    COUNT = 17,
}

public enum ViewIndex
{
    uiLoading,
    uiMainMenu_Money,
    COUNT,
}
