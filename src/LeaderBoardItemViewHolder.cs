/*
 * Fills one recycled leaderboard row from a LeaderBoardParams entry. CollectViews finds the row's
 * children by name once. UpdateViews then resets every rank badge and frame, shows the badge for
 * the entry's rank, and parses the profile JSON to choose the avatar frame. UpdateFBAvatar shows a
 * cached sprite or starts a fetch. The cache is static, so every row shares the fetched avatars.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using frame8.Logic.Misc.Visual.UI.MonoBehaviours;
using System.Security.Cryptography;
using frame8.Logic.Misc.Visual.UI;

public class LeaderBoardItemViewHolder : frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter.BaseItemViewsHolder
{
    #region Layout

    // These fields will be automatically assigned (by convention - see CollectViews() method).
    // OPTIMIZATION: cache components
    private Text playerName;
    private TextMeshProUGUI playerScore;
    private TextMeshProUGUI playerRank;

    //Display player rank by top
    private GameObject displayTop1;
    private GameObject displayTop2;
    private GameObject displayTop3;
    private GameObject displayOther;

    // avatar 
    private Transform avatar;
    private Image icon_avatar;
    private Image frame_Normal;
    private Image frame_Gold;
    private Sprite avaDefault;

    /// <summary>
    /// Filled by JsonUtility from the profile string. Keys missing from the JSON leave the
    /// defaults, null and false.
    /// </summary>
    public class UserProfile
    {
        public string fbID;
        public bool vip;
    }

    /// <summary>
    /// Shared by all rows and keyed by the profile id. A failed fetch stores the default sprite, so
    /// that id is not requested again.
    /// </summary>
    private static Dictionary<string, Sprite> avatarList = new Dictionary<string, Sprite>();

    private bool isLoadingAvatar;
    private string loadingAvatarId = string.Empty;

    List<int> visitedIndex = new List<int>();

    /// <summary>
    /// Children are found by these exact names; Find returns null for a missing name, so a renamed
    /// child throws here.
    /// </summary>
    public override void CollectViews()
    {
        base.CollectViews();

        playerName = root.Find("lblName").GetComponentInChildren<Text>();
        playerScore = root.Find("sun_total").GetComponentInChildren<TextMeshProUGUI>();

        displayTop1 = root.Find("rank_1").gameObject;
        displayTop2 = root.Find("rank_2").gameObject;
        displayTop3 = root.Find("rank_3").gameObject;
        displayOther = root.Find("rank_others").gameObject;


        avatar = root.Find("avatar");
        icon_avatar = avatar.Find("icon_avatar").GetComponent<Image>();
        frame_Normal = avatar.Find("frame_normal").GetComponent<Image>();
        frame_Gold = avatar.Find("frame_gold").GetComponent<Image>();

        // Taken from the prefab before any avatar is assigned, and used as the placeholder and
        // fallback sprite.
        avaDefault = icon_avatar.sprite;
    }

    public void UpdateViews(LeaderBoardParams p)
    {
        bool userIsVip = true;
        // The holder is reused for other indices, so every badge and frame is cleared first; the
        // branches below then enable one of each.
        displayTop1.gameObject.SetActive(false);
        displayTop2.gameObject.SetActive(false);
        displayTop3.gameObject.SetActive(false);
        displayOther.gameObject.SetActive(false);
        frame_Normal.gameObject.SetActive(false);
        frame_Gold.gameObject.SetActive(false);



        var data = p.Data[ItemIndex];
        playerName.text = data.playerName;
        playerScore.text = MathScript.instance.FormatNumbers(data.playerScore);

        // Rank 2 shows rank_2. Rank 12, or any rank outside 1 to 3 including 0, shows rank_others
        // with its number as text.
        if (data.playerRank == 1)
        {
            displayTop1.gameObject.SetActive(true);
        }
        else if (data.playerRank == 2)
        {
            displayTop2.gameObject.SetActive(true);
        }
        else if (data.playerRank == 3)
        {
            displayTop3.gameObject.SetActive(true);
        }
        else
        {
            displayOther.gameObject.SetActive(true);
            playerRank = displayOther.GetComponentInChildren<TextMeshProUGUI>();
            playerRank.text = data.playerRank.ToString();
        }

        String playerProfile = data.playerProfile;
        // The profile is parsed as JSON only when it contains both braces; any other string gets
        // the normal frame.
        if (playerProfile.Contains("{") && playerProfile.Contains("}"))
        {
            UserProfile userProfile = (UserProfile)JsonUtility.FromJson(playerProfile, typeof(UserProfile));
            UpdateFBAvatar(userProfile);

            frame_Normal.gameObject.SetActive(!userProfile.vip);
            // Because userIsVip is true, the gold frame shows exactly when vip is true, and the
            // normal frame shows otherwise.
            frame_Gold.gameObject.SetActive(userProfile.vip == userIsVip);
        }
        else
        {
            frame_Normal.gameObject.SetActive(true);
            frame_Gold.gameObject.SetActive(false);
        }
    }


    private void UpdateFBAvatar(UserProfile userProfile)
    {
        string playerID = userProfile.fbID;
        // The id the row shows now; a fetch answers into the row only while it still matches.
        loadingAvatarId = playerID;
        // Id "-1" gets the default sprite with no fetch and no cache entry.
        if (playerID == "-1")
        {
            icon_avatar.sprite = avaDefault;
            return;
        }

        if (!avatarList.ContainsKey(userProfile.fbID))
        {
            isLoadingAvatar = true;

            icon_avatar.sprite = avaDefault; //tam goi default
            // Another row may have requested the same id in the meantime, so the callback checks
            // the cache again before Add, which would throw on a duplicate key.
            FBHelper.GetFBProfiePicWithID(playerID, (pictureTexture) =>
            {
                isLoadingAvatar = false;
                if (pictureTexture != null)
                {
                    if (!avatarList.ContainsKey(playerID))
                    {
                        // Covers the whole texture, with the pivot at its centre.
                        Sprite sprite = Sprite.Create(pictureTexture, new Rect(0, 0, pictureTexture.width, pictureTexture.height), new Vector2(.5f, .5f));
                        avatarList.Add(playerID, sprite);
                    }
                }
                else if (!avatarList.ContainsKey(playerID))
                {
                    avatarList.Add(playerID, avaDefault);
                }
                if (loadingAvatarId == playerID)
                    icon_avatar.sprite = avatarList[playerID];
            });
        }
        else
        {
            icon_avatar.sprite = avatarList[userProfile.fbID];
        }
    }

    #endregion
}
