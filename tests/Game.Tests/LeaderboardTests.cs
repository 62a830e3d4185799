/*
 * Runs the game's leaderboard and profile screens against a local leaderboard server and checks
 * what reaches the screen and the server. Each test starts the server, calls Boot to write a fresh
 * save into a temporary folder and open the garden, drives the UI through button clicks and
 * frames, and ends in Clean. Boot and Clean share the previous data path and the temporary folder
 * through static fields, so Boot must run before Clean. One test uses no server to check the
 * profile dialog and its music switch.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Facebook.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit does not run tests of one collection in parallel, so these tests do not overlap with
/// others that use the static engine host.
/// </summary>
[Collection("EngineHost")]
public class LeaderboardTests
{
    /// <summary>
    /// Set by Boot and read by Clean: the data path to restore and the temporary folder to delete.
    /// </summary>
    static string previous, folder;

    // Boots a save at level 6 (the leaderboard unlocks there) to the garden, the game pointed at the server if one is given.
    static void Boot(LeaderboardServer server, string maxMoney, int rank = 0)
    {
        // This is kept so that Clean can point the engine back at the data path it had before the
        // test.
        previous = EngineHost.DataPath;
        // A new GUID per boot gives each test its own save folder.
        folder = Path.Combine(Path.GetTempPath(), "lb-" + Guid.NewGuid().ToString("N"));
        EngineHost.Reset(folder);
        var save = new DataController();
        save.InitData();
        save.SaveLevel(6);
        save.SaveMaxMoney(maxMoney);
        save.SaveRank(rank);
        save.SaveLocalData();
        // When no server is given, the URL is not set here at all.
        if (server != null) PlayerPrefs.SetString("LEADERBOARD_URL", "http://127.0.0.1:" + server.Port + "/leaderboard?");
        Scenes.Install();
        TestBoot.ToGarden();
    }

    static void Clean()
    {
        FB.LogOut();
        EngineHost.Reset(previous);
        // The folder is deleted recursively, along with the save that Boot wrote into it.
        Directory.Delete(folder, true);
    }

    // Frames paced to at least 5 ms, so the server has 5 s of real time within 17 s of game time.
    static bool Wait(Func<bool> condition) => EngineHost.RunUntil(() => { Thread.Sleep(5); return condition(); }, 1000);

    /// <summary>
    /// The search includes inactive children and returns the first TextMeshPro label under the
    /// path.
    /// </summary>
    static string Text(Transform root, string path) => root.Find(path).GetComponentInChildren<TextMeshProUGUI>(true).text;

    /// <summary>
    /// This invokes the button's handlers directly, without a pointer event.
    /// </summary>
    static void Click(Transform root, string path) => root.Find(path).GetComponent<Button>().onClick.Invoke();

    static bool Visible(DialogIndex index) => DialogManager.Instance.IsDialogVisible(index);

    [Fact]
    public void TopBarSubmitsTheTotalAndShowsTheServersRank()
    {
        using var server = new LeaderboardServer();
        server.Start(0);
        server.Put("a", "Ann", "500");
        try
        {
            Boot(server, "100");
            Transform bar = TopBar.instance.barLeaderBoard;
            // Ann's 500 beats the saved 100, so the server ranks the player 2. The failure message
            // shows the label's current text.
            Assert.True(Wait(() => Text(bar, "lblNum") == "2"), Text(bar, "lblNum"));
            Assert.True(bar.gameObject.activeSelf);
            // Value throws if the server holds no row for this player's id.
            var row = server.Find(DataAPIManager.instance.GetUserID()).Value;
            Assert.Equal((DataAPIManager.instance.GetName(), "100", 2), (row.name, row.score, row.rank));
            Assert.Equal(2, DataAPIManager.instance.GetRank());

            server.Put("b", "Bob", "1000");
            // Sixty seconds of game time pass in quarter-second steps before the check for the new
            // rank.
            EngineHost.RunSeconds(60, 0.25f);
            // Bob's 1000 now also beats 100, so the rank becomes 3.
            Assert.True(Wait(() => Text(bar, "lblNum") == "3"), Text(bar, "lblNum"));
        }
        finally { Clean(); }
    }

    [Fact]
    public void DialogListsPlayersInScoreOrderWithOwnRowAndStoppedServerGivesErrorPopup()
    {
        using var server = new LeaderboardServer();
        server.Start(0);
        server.Put("a", "Ann", "500");
        server.Put("b", "Bob", "50");
        try
        {
            Boot(server, "100");
            Assert.True(Wait(() => DataAPIManager.instance.GetRank() == 2));
            Click(TopBar.instance.barLeaderBoard, "btnLeaderBoard");
            Transform dialog = DialogManager.Instance.GetVisibleDialogById(DialogIndex.uiLeaderBoard).transform;
            Transform content = dialog.Find("list/content");
            Assert.True(Visible(DialogIndex.uiLoading));
            // The three rows are Ann with 500, the player with 100 and Bob with 50, so the
            // player's row is second and shows the rank-2 icon.
            Assert.True(Wait(() => !Visible(DialogIndex.uiLoading) && content.childCount == 3));
            string me = DataAPIManager.instance.GetName();
            Assert.Equal(new[] { "Ann", me, "Bob" }, new[] { 0, 1, 2 }.Select(i => content.GetChild(i).Find("lblName").GetComponent<Text>().text));
            Assert.True(content.GetChild(1).Find("rank_2").gameObject.activeSelf);
            Assert.Equal(me, dialog.Find("main_user/lblName").GetComponent<Text>().text);
            Assert.Equal("100", Text(dialog, "main_user/sun_total"));
            Assert.True(dialog.Find("main_user/rank_2").gameObject.activeSelf);
            // Twenty seconds after the reply, no timeout popup has come, because the list had
            // already arrived.
            EngineHost.RunSeconds(20, 0.25f);
            Assert.True(Visible(DialogIndex.uiLeaderBoard) && !Visible(DialogIndex.uiConfirm));

            server.Stop();
            Click(dialog, "btn_cancel");
            Click(TopBar.instance.barLeaderBoard, "btnLeaderBoard");
            Assert.True(Wait(() => Visible(DialogIndex.uiConfirm)));
            // The failed request closes both the loading overlay and the leaderboard dialog behind
            // the popup.
            Assert.False(Visible(DialogIndex.uiLeaderBoard) || Visible(DialogIndex.uiLoading));
            Transform confirm = DialogManager.Instance.GetVisibleDialogById(DialogIndex.uiConfirm).transform;
            Assert.Equal(I2.Loc.LocalizationManager.GetTranslation("str_cannot_get_leaderboard"), Text(confirm, "lblContent"));

            // A server that never answers: the loading overlay's 20 s timeout gives the same popup.
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            PlayerPrefs.SetString("LEADERBOARD_URL", "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/leaderboard?");
            Click(confirm, "confirm/btn_confirm");
            Click(TopBar.instance.barLeaderBoard, "btnLeaderBoard");
            // At 19 s the overlay is still waiting; one more second reaches its 20 s timeout.
            EngineHost.RunSeconds(19, 0.25f);
            Assert.True(Visible(DialogIndex.uiLoading) && !Visible(DialogIndex.uiConfirm));
            EngineHost.RunSeconds(1, 0.25f);
            Assert.True(Visible(DialogIndex.uiConfirm) && !Visible(DialogIndex.uiLoading) && !Visible(DialogIndex.uiLeaderBoard));
            silent.Stop();
            // The hung request gets 200 ms of real time and five frames after its listener closes,
            // before the next server is used.
            Thread.Sleep(200);
            EngineHost.Run(5);

            // A server that answers 500: the popup comes at once, not at the timeout.
            var failing = new TcpListener(IPAddress.Loopback, 0);
            failing.Start();
            new Thread(() =>
            {
                byte[] reply = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 500 Internal Server Error\r\nContent-Length: 5\r\nConnection: close\r\n\r\nerror");
                // The loop answers each connection once with a fixed 500 reply whose 5-byte body
                // matches its Content-Length. It ends when Stop makes AcceptTcpClient throw, and
                // the catch swallows that exception.
                try { while (true) using (var client = failing.AcceptTcpClient()) { var s = client.GetStream(); s.Read(new byte[8192], 0, 8192); s.Write(reply, 0, reply.Length); } }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            PlayerPrefs.SetString("LEADERBOARD_URL", "http://127.0.0.1:" + ((IPEndPoint)failing.LocalEndpoint).Port + "/leaderboard?");
            // This closes the popup left by the timeout case.
            Click(DialogManager.Instance.GetVisibleDialogById(DialogIndex.uiConfirm).transform, "confirm/btn_confirm");
            Click(TopBar.instance.barLeaderBoard, "btnLeaderBoard");
            // Wait lasts at most about 17 s of game time, which is under the 20 s timeout, so a
            // popup here comes from the 500 reply.
            Assert.True(Wait(() => Visible(DialogIndex.uiConfirm)));
            Assert.False(Visible(DialogIndex.uiLoading) || Visible(DialogIndex.uiLeaderBoard));
            failing.Stop();
        }
        finally { Clean(); }
    }

    [Fact]
    public void FacebookConnectRenamesThePlayerOnTheServer()
    {
        using var server = new LeaderboardServer();
        server.Start(0);
        try
        {
            Boot(server, "100");
            // On an empty server, the player is alone and ranks 1.
            Assert.True(Wait(() => DataAPIManager.instance.GetRank() == 1));
            Click(TopBar.instance.barLeaderBoard, "btnLeaderBoard");
            Transform dialog = DialogManager.Instance.GetVisibleDialogById(DialogIndex.uiLeaderBoard).transform;
            Assert.True(Wait(() => !Visible(DialogIndex.uiLoading)));

            Click(dialog, "facebook_connect/btn_connect");
            Text name = dialog.Find("main_user/lblName").GetComponent<Text>();
            Assert.True(Wait(() => name.text == FB.LocalUserName && !Visible(DialogIndex.uiLoading)), name.text);
            var row = server.Find(DataAPIManager.instance.GetUserID()).Value;
            // The server row takes the Facebook name, and its parameters carry the Facebook id
            // with vip 0.
            Assert.Equal((FB.LocalUserName, "{\"fbID\":\"" + FB.LocalUserId + "\",\"vip\":0}"), (row.name, row.userParams));
            Assert.Equal((FB.LocalUserName, FB.LocalUserId), (DataAPIManager.instance.GetName(), DataAPIManager.instance.GetFadeID()));
            // As the only player, the renamed row comes first in the list.
            Assert.Equal(FB.LocalUserName, dialog.Find("list/content").GetChild(0).Find("lblName").GetComponent<Text>().text);
            Assert.False(dialog.Find("facebook_connect").gameObject.activeSelf);
        }
        finally { Clean(); }
    }

    [Fact]
    public void ProfileShowsTheSavedRankAndItsMusicSwitchIsSavedAndTurnsTheMusicOff()
    {
        try
        {
            // No server is given, so the profile's rank can only come from the saved 7.
            Boot(null, "100", 7);
            // An income with a fraction reads as the garden shows it.
            GameplayView.instance.UpdateSunPerSecond("7.71428571428571428571");
            TopBar.instance.starImg.GetComponent<Button>().onClick.Invoke();
            Transform dialog = DialogManager.Instance.GetVisibleDialogById(DialogIndex.uiGarden_Profile).transform;
            Assert.Equal(("6", "100", "7"), (Text(dialog, "profile/lblLevel"), Text(dialog, "profile/lblSunTotal"), Text(dialog, "profile/rank/rank_others")));
            // An income of 7.714… is shown as 8 in both places.
            Assert.Equal(("8/s", "8"), (Scenes.Label(GameplayView.instance.transform, "profits/lblMoneyPerSecond"), Text(dialog, "profile/lblSunPerSecond")));
            Assert.Equal(DataAPIManager.instance.GetName(), dialog.Find("profile/lblName").GetComponent<Text>().text);

            Click(dialog, "audios/BGM/Button");
            Assert.Equal("OFF", Text(dialog, "audios/BGM/Button"));
            Assert.False(GameplayManager.Instance.isBGM);
            Assert.True(SimpleSoundManager.Instance.isPauseBGMusic);
            // The save is read back after a pause, where the test expects the music setting to be
            // on disk.
            EngineHost.Pause(true);
            var save = new DataController();
            save.InitData();
            Assert.False(save.GetBGMOption());

            Click(dialog, "btn_cancel");
            Assert.False(Visible(DialogIndex.uiGarden_Profile));
        }
        finally { Clean(); }
    }
}
