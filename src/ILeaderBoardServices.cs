/*
 * Contract for a leaderboard backend that sets up, signs in, fetches top entries or one user's
 * entry, and submits scores, with results returned through callbacks.
 */
using System;
using System.Collections.Generic;

namespace Services.LeaderBoard;

public interface ILeaderBoardServices
{
    void Init();
    void Authenticate(Action<bool> cb);
    /// <summary>
    /// Answers directly, unlike Authenticate, which reports through its callback.
    /// </summary>
    bool ISAuthenticated();
    void LoadLeaderBoard(object leaderBoardId, int topCount, Action<List<LeaderBoardUserData>> cb);
    void LoadLocalUserProfile(object leaderBoardId, string userId, Action<LeaderBoardUserData> cb);
    void SubmitScore(object leaderBoardId, string userId, long score, string userName, Action<bool, LeaderBoardUserData> cb = null);
    /// <summary>
    /// Same as the overload above, but the score is given as a string.
    /// </summary>
    void SubmitScore(object leaderBoardId, string userId, string score, string userName, Action<bool, LeaderBoardUserData> cb = null);
}
