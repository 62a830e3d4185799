/// <summary>
/// One row of the leaderboard list.
/// </summary>
public class LeaderBoardSlot
{
    public string playerName;
    public string playerScore;
    public int playerRank;
    public string playerProfile;
}
