using frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter;
using frame8.ScrollRectItemsAdapter.Util;
using Services.LeaderBoard;

namespace UI
{
    /// <summary>
    /// The leaderboard dialog's list: one row per player of the top the server sends.
    /// </summary>
    public class UILeaderBoardScrollViewAdapter : SRIA<LeaderBoardParams, LeaderBoardItemViewHolder>
    {
        /// <summary>
        /// Loads the top topCount players, fills the list with them and takes away the loading
        /// popup the dialog put up.
        /// </summary>
        public void GetLeaderBoardFromServer(int topCount)
        {
            AltalixLeaderBoardServices.Instance.LoadLeaderBoard(GameDefine.leaderBoardID, topCount, leaderBoard =>
            {
                _Params.Data = new LazyList<LeaderBoardSlot>(index => new LeaderBoardSlot
                {
                    playerName = leaderBoard[index].PlayerName,
                    playerScore = leaderBoard[index].PlayerScore,
                    playerRank = leaderBoard[index].PlayerRank,
                    playerProfile = leaderBoard[index].PlayerProfile
                }, leaderBoard.Count);
                ResetItems(leaderBoard.Count);
                DialogManager.Instance.HideDialog(DialogIndex.uiLoading);
            });
        }

        protected override LeaderBoardItemViewHolder CreateViewsHolder(int itemIndex)
        {
            LeaderBoardItemViewHolder viewsHolder = new LeaderBoardItemViewHolder();
            viewsHolder.Init(_Params.itemPrefab, itemIndex);
            return viewsHolder;
        }

        protected override void UpdateViewsHolder(LeaderBoardItemViewHolder newOrRecycled)
        {
            newOrRecycled.UpdateViews(_Params);
        }
    }
}
