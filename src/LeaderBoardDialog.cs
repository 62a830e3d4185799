/*
 * Shows the leaderboard with the current user's own row above the list, and offers a Facebook
 * connect area while the leaderboard service is not authenticated. Each show hides the four rank
 * markers, submits the stored best money value as the score, and on success fills the main-user
 * row and asks the scroll view adapter for the list. A failed submit, or the loading overlay's
 * timeout, closes the dialog and shows a cannot-get-leaderboard confirm. Connecting to Facebook
 * authenticates, reads the Facebook name, pushes name and profile to the service, then runs the
 * same submit-and-load step again.
 */
using Facebook.Unity;
using TMPro;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Simple_Utility_Template;
using Services.LeaderBoard;

public class LeaderBoardDialog : BaseDialog
{

    private UILeaderBoardScrollViewAdapter leaderBoardScrollViewAdapter;
    private Button btnClose;
    
    //main user
    private Text m_mainUserIdText;
    /// <summary>
    /// At most one of the four rank markers is switched on per main-user update: rank_1 to rank_3
    /// for ranks 1 to 3, rank_others with the number for any other rank.
    /// </summary>
    private Transform m_mainUserRank1;
    private Transform m_mainUserRank2;
    private Transform m_mainUserRank3;
    private Transform m_mainUserRank;
    private TextMeshProUGUI m_mainUserProductText;
    private Image m_mainUserAvatar;
    private Image m_mainUserFrameNormal;
    private Image m_mainUserFrameGold;

    private Transform facebookLoginArea;
    /// <summary>
    /// Avatar texture kept after the first successful download, so later updates only build a new
    /// sprite from it instead of fetching again.
    /// </summary>
    private Texture2D currentUserAvatar;

    void Awake()
    {
        leaderBoardScrollViewAdapter = this.GetComponentInChildren<UILeaderBoardScrollViewAdapter>();
        // Child names here must match the prefab hierarchy; a missing child makes Find return null
        // and the following GetComponent call throw.
        btnClose = transform.Find("btn_cancel").GetComponent<Button>();
       
        btnClose.onClick.AddListener(delegate { DialogManager.Instance.HideDialog(this); });

        //Main user
        var mainUserTransform = transform.Find("main_user");
        m_mainUserIdText = mainUserTransform.Find("lblName").GetComponent<Text>();

        var mainUserAvatarTransform = mainUserTransform.Find("avatar");
        m_mainUserAvatar = mainUserAvatarTransform.Find("icon_avatar").GetComponent<Image>();
        m_mainUserFrameGold = mainUserAvatarTransform.Find("frame_gold").GetComponent<Image>();
        m_mainUserFrameNormal = mainUserAvatarTransform.Find("frame_normal").GetComponent<Image>();

        m_mainUserProductText = mainUserTransform.Find("sun_total").Find("lblProduct").GetComponent<TextMeshProUGUI>();
       
        m_mainUserRank1 = mainUserTransform.Find("rank_1");
        m_mainUserRank2 = mainUserTransform.Find("rank_2");
        m_mainUserRank3 = mainUserTransform.Find("rank_3");
        m_mainUserRank = mainUserTransform.Find("rank_others");

        //Login Connect Facebook
        facebookLoginArea = transform.Find("facebook_connect");
        facebookLoginArea.Find("btn_connect").GetComponent<Button>().onClick.AddListener(HandleLoginFacebook);
        
    }

    /// <summary>
    /// Runs from the connect button. One loading overlay covers the whole chain: authenticate, a
    /// Graph request for the name, the name update, then the profile update, and only the last step
    /// hides it and reloads the board.
    /// </summary>
    private void HandleLoginFacebook()
    {

        DialogManager.Instance.ShowDialog(DialogIndex.uiLoading, new LoadingPopupParam(false, 15f));
        AltalixLeaderBoardServices.Instance.Authenticate(isSuccess => {
            if (isSuccess)
            {
                // The connect area hides as soon as authentication succeeds, before the name
                // request returns.
                facebookLoginArea.gameObject.SetActive(false);
                var successCallback = new FacebookDelegate<IGraphResult>((IGraphResult result) => {
                    // A failed request or one without a name hides the loading overlay and
                    // changes nothing.
                    object nameValue = null;
                    if (result.ResultDictionary == null || !result.ResultDictionary.TryGetValue("name", out nameValue))
                    {
                        DialogManager.Instance.HideDialog(DialogIndex.uiLoading);
                        return;
                    }
                    var name = nameValue.ToString();
                    // The name is stored locally first, so GetName in the later
                    // SubmitScoreAndGetLeaderBoard already returns the Facebook name.
                    DataAPIManager.instance.SaveName(name);
                    DataAPIManager.instance.SaveFadeID(AccessToken.CurrentAccessToken.UserId);
                    // The ok flag is not read: the profile update runs whether or not the name
                    // update succeeded, and the reload after it likewise.
                    AltalixLeaderBoardServices.Instance.UpdateName(GameDefine.leaderBoardID, DataAPIManager.instance.GetUserID(), name, delegate (bool ok) {
                        var vip = LocalStatisticsTracker.Instance.Data.playerData.isVipUser ? 1 : 0;
                        // fbID goes in as a JSON string, so a long id keeps every digit. vip is 1
                        // or 0.
                        string profile = "{\"fbID\":\"" + AccessToken.CurrentAccessToken.UserId + "\",\"vip\":" + vip + "}";
                        AltalixLeaderBoardServices.Instance.UpdateProfile(GameDefine.leaderBoardID, DataAPIManager.instance.GetUserID(), profile, delegate (bool ok2) {
                            DialogManager.Instance.HideDialog(DialogIndex.uiLoading);
                            SubmitScoreAndGetLeaderBoard();

                        });
                    });
                });
                // The request goes out only after the callback is built; the code above runs
                // later, when Facebook answers.
                FB.API("me?fields=name", Facebook.Unity.HttpMethod.GET, successCallback);
            }
            else 
            {
                // A failed login hides the overlay, leaves the connect area visible and shows a
                // confirm with the cancel-login text key.
                DialogManager.Instance.HideDialog(DialogIndex.uiLoading);
                DialogManager.Instance.ShowDialog(DialogIndex.uiConfirm, new ConfirmPopupParam(string.Empty, "str_cancel_login_facebook"));
            }
           
        });
        
    }

    public override void OnSetup(DialogParam param = null)
    {
        base.OnSetup(param);
       

    }

    protected override void OnEndShowAnimation()
    {
        base.OnEndShowAnimation();
    }

    public void UpdateMainUserInfo() { 
    
    }

    protected override void OnBeginShowAnimation()
    {
        base.OnBeginShowAnimation();

        // Markers are cleared on every show because UpdateMainUserData only switches one on and
        // never off; without this a marker from an earlier show would stay beside the new one.
        m_mainUserRank.gameObject.SetActive(false);
        m_mainUserRank1.gameObject.SetActive(false);
        m_mainUserRank2.gameObject.SetActive(false);
        m_mainUserRank3.gameObject.SetActive(false);

        SubmitScoreAndGetLeaderBoard();
        // The connect area reflects authentication at show time; the submit above runs either way.
        facebookLoginArea.gameObject.SetActive(!AltalixLeaderBoardServices.Instance.ISAuthenticated());

     }

    /// <summary>
    /// Fills the main-user row from the submit result: name, formatted score, avatar when
    /// authenticated, the rank marker, the VIP frame, and the top bar rank.
    /// </summary>
    void UpdateMainUserData(LeaderBoardUserData userData) {

        bool isVIP = true;
        Debug.Log("User Main Data: "+userData.PlayerName);
        m_mainUserIdText.text = userData.PlayerName;
        // The name shown is the locally stored one, because SubmitScoreAndGetLeaderBoard
        // overwrites PlayerName before calling here.
        m_mainUserProductText.text = MathScript.instance.FormatNumbers(userData.PlayerScore);

        // When not authenticated the avatar sprite is left as it is.
        if (AltalixLeaderBoardServices.Instance.ISAuthenticated())
        {
            if (currentUserAvatar == null)
            {
                // The first fetch is asynchronous; a null texture leaves both the sprite and the
                // cache empty, so the next update tries again.
                FBHelper.GetFBProfiePicWithID(AccessToken.CurrentAccessToken.UserId, pictureTexture =>
                {
                    if (pictureTexture != null)
                    {
                        this.currentUserAvatar = pictureTexture;
                        // The sprite covers the whole texture with its pivot at the centre.
                        m_mainUserAvatar.sprite = Sprite.Create(currentUserAvatar, new Rect(0, 0, currentUserAvatar.width, currentUserAvatar.height), new Vector2(0.5f, 0.5f));
                    }
                });
            } else
            {
                m_mainUserAvatar.sprite = Sprite.Create(currentUserAvatar, new Rect(0, 0, currentUserAvatar.width, currentUserAvatar.height), new Vector2(0.5f, 0.5f));
            }
        }

        // Example: rank 2 turns on rank_2; rank 57 turns on rank_others and writes "57" into its
        // first TextMeshProUGUI found by GetComponentInChildren.
        if (userData.PlayerRank == 1) m_mainUserRank1.gameObject.SetActive(true);
        else if(userData.PlayerRank == 2) m_mainUserRank2.gameObject.SetActive(true);
        else if (userData.PlayerRank == 3) m_mainUserRank3.gameObject.SetActive(true);
        else {
            m_mainUserRank.gameObject.SetActive(true);
            var rankText = m_mainUserRank.GetComponentInChildren<TextMeshProUGUI>();
            rankText.text = userData.PlayerRank.ToString();
        }

        // isVIP is always true, so the gold frame shows for VIP players and the normal frame for
        // the rest; exactly one of the two is on.
        m_mainUserFrameGold.gameObject.SetActive(LocalStatisticsTracker.Instance.Data.playerData.isVipUser == isVIP);
        m_mainUserFrameNormal.gameObject.SetActive(!LocalStatisticsTracker.Instance.Data.playerData.isVipUser);
        TopBar.instance.UpdateRank(userData.PlayerRank);
        
    }

    /// <summary>
    /// The timeout callback runs only if the overlay is still up when its timer ends; it closes the
    /// leaderboard and shows the cannot-get message.
    /// </summary>
    void SubmitScoreAndGetLeaderBoard()
    {
        var userID = DataAPIManager.instance.GetUserID();
        var userName = DataAPIManager.instance.GetName();

        //Show Loading
        DialogManager.Instance.ShowDialog(DialogIndex.uiLoading, new LoadingPopupParam(true, 20, () =>
        {
            Debug.Log("TIME OUT LEADERBOARD!!!");

            DialogManager.Instance.HideDialog(DialogIndex.uiLeaderBoard);
            DialogManager.Instance.ShowDialog(DialogIndex.uiConfirm, new ConfirmPopupParam(string.Empty, "str_cannot_get_leaderboard"));

        }));

        // Submits GameplayView's maxMoney with the stored id and name; the callback receives the
        // user's own row data.
        AltalixLeaderBoardServices.Instance.SubmitScore(GameDefine.leaderBoardID, userID, GameplayView.instance.maxMoney, userName, (isSubmitSuccess, userData) => {

            
            if (isSubmitSuccess)
            {
                // Name and id are replaced with the local values before display.
                userData.PlayerName = userName;
                userData.PlayerId = userID;
                UpdateMainUserData(userData);
                // The list loads only after the main row is filled, passing 100 to the adapter's
                // server request.
                leaderBoardScrollViewAdapter.GetLeaderBoardFromServer(100);
            }
            else 
            {
                // On a failed submit the loading overlay and the leaderboard close and a confirm
                // dialog explains that it could not load.
                DialogManager.Instance.HideDialog(DialogIndex.uiLoading);
                DialogManager.Instance.HideDialog(DialogIndex.uiLeaderBoard);

                DialogManager.Instance.ShowDialog(DialogIndex.uiConfirm, new ConfirmPopupParam(string.Empty, "str_cannot_get_leaderboard"));

            }
        
        });

       
            
    }
}
