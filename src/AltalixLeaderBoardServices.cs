/*
 * Talks to a leaderboard server over HTTP and to the Facebook SDK for login and avatars. Every
 * server request builds a query string, encodes it with Base64URL, appends it to apiUrl and sends
 * it as a GET in a coroutine, then reports through a callback. Replies are one string cut by fixed
 * separators: "~^" between top-level fields, "@$" between user records and "!&" between a record's
 * fields, which become LeaderBoardUserData. The SubmitScore overloads without an isNewUser flag
 * first ask whether the user already has a server record. The answer picks an updatescore or a
 * full update request, and the result goes to the shared submitCB.
 */
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Simple_Utility_Template;

namespace Services.LeaderBoard;

/// <summary>
/// Plain holder for one leaderboard row. The constructor defaults fill any field a caller leaves
/// out, and the default rank int.MaxValue is larger than any real rank.
/// </summary>
public class LeaderBoardUserData
{
    private string m_playerName;
    private int m_playerRank;
    private string m_playerScore;
    private string m_playerId;
    private string m_playerProfile;
    private Texture2D m_avatar;

    public LeaderBoardUserData(
        string playerID = "Unindetified",
        int playerRank = int.MaxValue,
        string playerScore = "xxxxx",
        string playerName = "Unknow",
        string playerProfile = "{fbID:-1,vip:0}",
        Texture2D avatar = null)
    {
        m_playerName = playerName;
        m_playerRank = playerRank;
        m_playerScore = playerScore;
        m_playerId = playerID;
        m_playerProfile = playerProfile;
        m_avatar = avatar;
    }
    public string PlayerName
    {
        get
        {
            return m_playerName;
        }

        set
        {
            m_playerName = value;
        }
    }

    public int PlayerRank
    {
        get
        {
            return m_playerRank;
        }

        set
        {
            m_playerRank = value;
        }
    }

    public string PlayerScore
    {
        get
        {
            return m_playerScore;
        }

        set
        {
            m_playerScore = value;
        }
    }

    public string PlayerId
    {
        get
        {
            return m_playerId;
        }

        set
        {
            m_playerId = value;
        }
    }

    public Texture2D Avatar
    {
        get
        {
            return m_avatar;
        }

        set
        {
            m_avatar = value;
        }
    }

    public string PlayerProfile
    {
        get
        {
            return m_playerProfile;
        }

        set
        {
            m_playerProfile = value;
        }
    }
}

public class AltalixLeaderBoardServices : Singleton_Template<AltalixLeaderBoardServices>, ILeaderBoardServices
{
    /// <summary>
    /// Callback from the latest Authenticate call. A second call before login finishes replaces it,
    /// so only the newer caller hears the result.
    /// </summary>
    private System.Action<bool> authenCB = null;
    /// <summary>
    /// Shared by every SubmitScore overload and read when a submit finishes. With overlapping
    /// submits, both results go to whichever callback was stored last.
    /// </summary>
    private System.Action<bool, LeaderBoardUserData> submitCB = null;
    /// <summary>
    /// Both flags must be true for ISAnonymousAuthenticated to skip the server request.
    /// </summary>
    bool hasCheckLocalAuthen = false;
    bool isLocalAuthenticated = false;
    private string fbName = "Anonymous";
    // The saved setting "LEADERBOARD_URL" points the service at another server.
    private string apiUrl { get { return PlayerPrefs.GetString("LEADERBOARD_URL", "http://game-server.example:30002/leaderboard?"); } }

    /// <summary>
    /// Starts the Facebook SDK, whose callback activates the app on success. If the SDK is already
    /// running, the activation event is sent at once.
    /// </summary>
    public void Init()
    {

        if (!FB.IsInitialized)
        {
            FB.Init(InitFBCallback, null);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
    }

    /// <summary>
    /// Asks for public_profile and email read permissions only when not logged in. An existing
    /// session answers true synchronously, before this method returns.
    /// </summary>
    public void Authenticate(System.Action<bool> cb)
    {
        authenCB = cb;
        if (!FB.IsLoggedIn)
        {
            // It is not logged in , need to login .
            var loginPermission = new List<string>() { "public_profile", "email" };
            FB.LogInWithReadPermissions(loginPermission, AuthCallback);
        }
        else
        {
            authenCB(true);
        }
    }

    /// <summary>
    /// Success is decided by FB.IsLoggedIn after the login attempt, not by the result object, so a
    /// cancelled login and a failed login both report false.
    /// </summary>
    void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            //send callback success
            authenCB?.Invoke(true);
        }
        else
        {
            //send callback failed
            authenCB.Invoke(false);
            LogHandler.Log("User cancelled login");
        }
    }

    private void InitFBCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {
            LogHandler.Log("Failed to Initialize the Facebook SDK");
        }
    }

    public bool ISAuthenticated()
    {
        return FB.IsLoggedIn;
    }

    /// <summary>
    /// Reports through cb whether the server already holds a record for this user. It fetches the
    /// record and reads its first "~^" field, and a value above zero counts as registered.
    /// </summary>
    public void ISAnonymousAuthenticated(string leaderBoardID, string userID, System.Action<bool> cb)
    {
        if (hasCheckLocalAuthen && isLocalAuthenticated)
        {
            cb(true);
        }
        else
        {
            hasCheckLocalAuthen = true;
            StartCoroutine(GetUserLeaderBoardData(leaderBoardID, userID, (isSuccess, record) =>
            {
                if (isSuccess)
                {
                    string[] userRecordParts = record.Split(new string[] { "~^" }, System.StringSplitOptions.None);
                    int userRecordNum = int.Parse(userRecordParts[0]);
                    cb(userRecordNum > 0);
                    // Any successful reply sets this flag, whatever the number. From then on the
                    // cached branch answers true without asking the server.
                    isLocalAuthenticated = true;
                }
                else
                {
                    cb(false);
                    isLocalAuthenticated = false;
                }
            }));
        }
    }

    #region Load LeaderBoard
    /// <summary>
    /// Fetches the top topCount rows. A count of zero or less returns without calling cb at all.
    /// </summary>
    public void LoadLeaderBoard(object leaderBoardId, int topCount, System.Action<List<LeaderBoardUserData>> cb)
    {
        if (topCount <= 0)
        {
            return;//"Invalide top count req"
        }

        StartCoroutine(GetTopLeaderBoard((string)leaderBoardId, topCount, (bool isSuccess, string record) =>
        {
            if (isSuccess)
            {
                //parser data
                string[] scoreParts = record.Split(new string[] { "~^" }, System.StringSplitOptions.None);
                // Field 2 holds the number of rows and field 3 the rows themselves. For example,
                // "x~^y~^2~^u1!&Ann!&120@$u2!&Bob!&90" gives Ann with rank 1 and score "120", then
                // Bob with rank 2.
                int userRecordNum = int.Parse(scoreParts[2]);
                string[] userRecordParts = scoreParts[3].Split(new string[] { "@$" }, System.StringSplitOptions.None);
                List<LeaderBoardUserData> leaderBoards = new List<LeaderBoardUserData>();

                // Ranks are numbered from 1 by position in the reply, not read from the server, so
                // the server's row order sets the rank.
                int rank = 1;
                for (int i = 0; i < userRecordNum; i++)
                {
                    string[] userDatas = userRecordParts[i].Split(new string[] { "!&" }, System.StringSplitOptions.None);
                    string id = userDatas[0];
                    string name = userDatas[1];
                    string score = userDatas[2];
                    string userProfile = "{\"fbID\":-1,\"vip\":0}";
                    // A row with only three fields keeps the default profile, with fbID -1 and vip
                    // 0.
                    if (userDatas.Length > 3)
                    {
                        userProfile = userDatas[3];
                    }

                    LeaderBoardUserData userData = new LeaderBoardUserData(id, rank, score, name, userProfile);
                    leaderBoards.Add(userData);

                    rank++;
                }
                cb?.Invoke(leaderBoards);
            }
            else
            {
                // Failure still calls cb, with an empty list, so callers get no null here.
                cb.Invoke(new List<LeaderBoardUserData>());
            }
        }));
    }

    #endregion

    #region Load LocalUserProfile

    /// <summary>
    /// Loads the user's own row. Field 0 is the rank and field 1 the score text; the first "@$"
    /// record gives the id, the name and, in its third "!&amp;" field, the profile.
    /// </summary>
    public void LoadLocalUserProfile(object leaderBoardId, string userID, System.Action<LeaderBoardUserData> cb)
    {
        StartCoroutine(GetUserLeaderBoardData((string)leaderBoardId, userID, ((bool isSuccess, string record) =>
          {
            if (isSuccess)
              {
                  //Parser data
                  string[] scoreParts = record.Split(new string[] { "~^" }, System.StringSplitOptions.None);
                  int curUserRank = int.Parse(scoreParts[0]);
                  string scoreString = scoreParts[1];
                  string[] userRecordParts = scoreParts[3].Split(new string[] { "@$" }, System.StringSplitOptions.None);
                  string[] userDatas = userRecordParts[0].Split(new string[] { "!&" }, System.StringSplitOptions.None);
                  string id = userDatas[0];
                  string name = userDatas[1];
                  string userProfile = userDatas[2];

                  // When logged in to Facebook, cb waits for the avatar of the current access
                  // token's user, not of the record's id. Otherwise cb runs at once with no avatar
                  // and the default profile string in place of the server's.
                  if (ISAuthenticated() == true)
                  {
                      FBHelper.GetFBProfiePicWithID(AccessToken.CurrentAccessToken.UserId, (Texture2D texture) =>
                      {
                          var userData = new LeaderBoardUserData(id, curUserRank, scoreString, name, userProfile, texture);
                          cb?.Invoke(userData);
                      });
                  }
                  else
                  {
                      var userData = new LeaderBoardUserData(id, curUserRank, scoreString, name, "{fbID:-1,vip:0}", null);
                      cb?.Invoke(userData);
                  }
              }
              else
              {
                  // Failure passes null, unlike LoadLeaderBoard's empty list.
                  cb.Invoke(null);
              }
          })));
    }
    #endregion

    #region Submit Score
    /// <summary>
    /// A user who already has a server record gets a score-only update. Anyone else gets the full
    /// update, which registers the name and the default profile (isNewUser true).
    /// </summary>
    public void SubmitScore(object leaderBoardId, string userID, string score, string userName, System.Action<bool, LeaderBoardUserData> cb = null)
    {
        submitCB = cb;
        ISAnonymousAuthenticated((string)leaderBoardId,userID, (bool isAuthen) =>
        {
            if (isAuthen)
            {
                StartCoroutine(SubmitScorePost(leaderBoardId.ToString(), userID, score, userName, false, OnHandleSubmitScoreDone));
            }
            else
            {
                StartCoroutine(SubmitScorePost(leaderBoardId.ToString(), userID, score, userName, true, OnHandleSubmitScoreDone));
            }
        });
    }
    /// <summary>
    /// Same flow for a numeric score, which is sent as its decimal text.
    /// </summary>
    public void SubmitScore(object leaderBoardId, string userId, long score, string userName, System.Action<bool, LeaderBoardUserData> cb = null)
    {
        submitCB = cb;
        ISAnonymousAuthenticated((string)leaderBoardId, userId, (bool isAuthen) =>
        {
            if (isAuthen)
            {
                StartCoroutine(SubmitScorePost(leaderBoardId.ToString(), userId, score.ToString(), userName, false, OnHandleSubmitScoreDone));
            }
            else
            {
                StartCoroutine(SubmitScorePost(leaderBoardId.ToString(), userId, score.ToString(), userName, true, OnHandleSubmitScoreDone));
            }
        });
    }

    /// <summary>
    /// Skips the registration lookup and uses the caller's isNewUser flag as given.
    /// </summary>
    public void SubmitScore(object leaderBoardId, string userID, string score, string userName, bool isNewUser = false, System.Action<bool, LeaderBoardUserData> cb = null)
    {
        submitCB = cb;
        StartCoroutine(SubmitScorePost(leaderBoardId.ToString(), userID, score, userName, isNewUser, OnHandleSubmitScoreDone));
    }

    #endregion

    #region Update name and profile
    /// <summary>
    /// Sends updatename. cb only tells whether the request got a non-error reply; the body is not
    /// read.
    /// </summary>
    public void UpdateName(object leaderBoardId, string userID, string userName, System.Action<bool> cb = null)
    {
        StartCoroutine(UpdateNamePost(leaderBoardId.ToString(), userID, userName, cb));
    }

    /// <summary>
    /// Same as UpdateName, but replaces the stored profile text with userProfile as given.
    /// </summary>
    public void UpdateProfile(object leaderBoardId, string userId, string userProfile, System.Action<bool> cb = null)
    {
        StartCoroutine(UpdateProfilePost(leaderBoardId.ToString(), userId, userProfile, cb));
    }
    #endregion

    #region Submit Score Result
    /// <summary>
    /// Parses a submit reply the same way as LoadLocalUserProfile and hands the result to submitCB.
    /// The avatar path delays the callback until the picture arrives.
    /// </summary>
    private void OnHandleSubmitScoreDone(bool isSuccess, string record)
    { 
        Debug.Log("Record: " +record);
        if (isSuccess)
        {
            //Parser data
            string[] scoreParts = record.Split(new string[] { "~^" }, System.StringSplitOptions.None);
            int curUserRank = int.Parse(scoreParts[0]);
            string scoreString = scoreParts[1];
            string[] userRecordParts = scoreParts[3].Split(new string[] { "@$" }, System.StringSplitOptions.None);
            string[] userDatas = userRecordParts[0].Split(new string[] { "!&" }, System.StringSplitOptions.None);
            string id = userDatas[0];
            string name = userDatas[1];
            string userProfile = userDatas[2];

            if (ISAuthenticated() == true)
            {
                FBHelper.GetFBProfiePicWithID(AccessToken.CurrentAccessToken.UserId, (Texture2D texture) =>
                {
                    var userData = new LeaderBoardUserData(id, curUserRank, scoreString, name, userProfile, texture);
                    submitCB?.Invoke(true, userData);
                });
            }
            else
            {
                var userData = new LeaderBoardUserData(id, curUserRank, scoreString, name,"{fbID:-1,vip:0}", null);
                submitCB?.Invoke(true,userData);
            }
        }
        else
        {
            submitCB?.Invoke(false, null);
        }
    }

    #endregion

    #region ApiHandler
    #region Get
    /// <summary>
    /// Requests rows from 0 to topCount with user_id -1. On a network or HTTP failure cb gets false
    /// plus an "Error: " text; otherwise it gets true and the raw body.
    /// </summary>
    IEnumerator GetTopLeaderBoard(string leaderBoardId, int topCount, System.Action<bool, string> cb)
    {
        string parame = "request=getrange" + "&package_game_name=" + leaderBoardId + "&user_id=-1&" + "from=0&to=" + topCount;

        string uri = apiUrl + Base64URL(parame);
        using UnityWebRequest uwr = UnityWebRequest.Get(uri);
        yield return uwr.SendWebRequest();
        if (uwr.isNetworkError || uwr.isHttpError)
        {
            cb(false, "Error: " + uwr.error);
        }
        else
        {
            cb(true, uwr.downloadHandler.text);
        }
    }

    /// <summary>
    /// Fetches one user's record. The reply layout is the one parsed in LoadLocalUserProfile and
    /// ISAnonymousAuthenticated.
    /// </summary>
    IEnumerator GetUserLeaderBoardData(string leaderBoardId, string userID, System.Action<bool, string> cb)
    {
        string parame = "request=get" + "&package_game_name=" + leaderBoardId + "&user_id=" + userID;
        Debug.Log("Submit url: " + parame);
        string uri = apiUrl + Base64URL(parame);
        using UnityWebRequest uwr = UnityWebRequest.Get(uri);
        yield return uwr.SendWebRequest();
        if (uwr.isNetworkError || uwr.isHttpError)
        {
            cb(false, "Error: " + uwr.error);
        }
        else
        {
            cb(true, uwr.downloadHandler.text);
        }
    }
    #endregion

    #region Post
    /// <summary>
    /// The request goes out as a GET, with every parameter inside the encoded query. A new user
    /// sends request=update with type=1, the name and a default profile; an existing user sends
    /// request=updatescore with only the id and score.
    /// </summary>
    IEnumerator SubmitScorePost(string leaderBoardId, string userID, string userScore, string userName, bool isNewUser, System.Action<bool, string> cb)
    {
        string parames;

        if (isNewUser)
        {
            string params_str = "{\"fbID\":-1,\"vip\":0}";
            parames = string.Join("&", new string[] { "request=update",
                    "package_game_name=" + leaderBoardId,
                    "user_id=" + userID,
                    "user_score=" + userScore,
                    "type=1",
                    "user_name=" + userName,
                    "user_params=" + params_str});
        }
        else
        {
            parames = string.Join("&", new string[] { "request=updatescore",
                    "package_game_name=" + leaderBoardId,
                    "user_id=" + userID,
                    "user_score=" + userScore});
        }

        Debug.Log("Submit url: " + parames);
        string uri = apiUrl + Base64URL(parames);
        using UnityWebRequest uwr = UnityWebRequest.Get(uri);
        yield return uwr.SendWebRequest();
        if (uwr.isNetworkError || uwr.isHttpError)
        {
            cb(false, "Error: " + uwr.error);
        }
        else
        {
            cb(true, uwr.downloadHandler.text);
        }
    }

    /// <summary>
    /// Joins the fields with '&amp;' in fixed order and sends them as a GET, like the other
    /// requests.
    /// </summary>
    IEnumerator UpdateNamePost(string leaderBoardId, string userID, string userName, System.Action<bool> cb)
    {
        string parames = string.Join("&", new string[] { "request=updatename",
                "package_game_name=" + leaderBoardId,
                "user_id=" + userID,
                "user_name=" + userName});

        Debug.Log("Submit url: " + parames);
        string uri = apiUrl + Base64URL(parames);
        using UnityWebRequest uwr = UnityWebRequest.Get(uri);
        yield return uwr.SendWebRequest();
        if (uwr.isNetworkError || uwr.isHttpError)
        {
            cb?.Invoke(false);
        }
        else
        {
            cb?.Invoke(true);
        }
    }

    /// <summary>
    /// Sends updateparams with the profile text as given. cb reports only whether the request
    /// succeeded.
    /// </summary>
    IEnumerator UpdateProfilePost(string leaderBoardId, string userID, string userParams, System.Action<bool> cb)
    {
        string parames = string.Join("&", new string[] { "request=updateparams",
                "package_game_name=" + leaderBoardId,
                "user_id=" + userID,
                "user_params=" + userParams});

        Debug.Log("Submit url: " + parames);
        string uri = apiUrl + Base64URL(parames);
        using UnityWebRequest uwr = UnityWebRequest.Get(uri);
        yield return uwr.SendWebRequest();
        if (uwr.isNetworkError || uwr.isHttpError)
        {
            cb?.Invoke(false);
        }
        else
        {
            cb?.Invoke(true);
        }
    }
    #endregion
    #endregion

    #region Utility

    /// <summary>
    /// Encodes the whole query text as UTF-8 Base64 behind a fixed "!&amp;;" prefix, so the server
    /// gets one token after apiUrl instead of separate parameters. The '+', '/' and '=' of standard
    /// Base64 are kept as they are.
    /// </summary>
    private string Base64URL(string url)
    {
        var bytes = System.Text.Encoding.UTF8.GetBytes(url);
        return "!&;" + System.Convert.ToBase64String(bytes);

    }
    #endregion
}
