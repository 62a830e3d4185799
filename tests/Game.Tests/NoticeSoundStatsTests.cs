using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Notices, reminders, sound, statistics and the parts no scene places (jobs J33-J37).
[Collection("EngineHost")]
public class NoticeSoundStatsTests : TestData
{
    [Fact]
    public void TwoNoticesShowOneAfterTheOther()
    {
        Boot();
        var notify = UINotify.Instance;
        var rect = notify.GetComponent<RectTransform>();
        string Title() => Scenes.Label(notify.transform, "panel/lblName");
        bool Up() => rect.anchoredPosition.y >= 0f;
        notify.Show(null, "first", null, 0);
        notify.Show(null, "second", Resources.Load<Sprite>("gem"), 5);
        EngineHost.RunSeconds(1f);
        Assert.Equal(("first", true), (Title(), Up()));
        Assert.False(notify.transform.Find("panel/reward").gameObject.activeSelf);

        // A tap hides the first; the second slides in and stays its own five seconds.
        notify.GetComponent<Button>().onClick.Invoke();
        EngineHost.RunSeconds(1f);
        Assert.Equal(("second", true, "5"), (Title(), Up(), Scenes.Label(notify.transform, "panel/reward/AlignGroup/lblNum")));
        EngineHost.RunSeconds(4f);
        Assert.True(Up());
        EngineHost.RunSeconds(1f);
        Assert.Equal(-150f, rect.anchoredPosition.y);

        // A floating text in its colour, translated, removed after its time.
        TextNotify.Instance.ShowTextNotify("str_not_enough_space", Vector3.zero, "#2a960f");
        var label = TextNotify.Instance.GetComponentInChildren<TextMeshProUGUI>();
        Assert.Equal(("Not enough space!", (Color)new Color32(0x2a, 0x96, 0x0f, 255)), (label.text, label.color));
        EngineHost.RunSeconds(1.1f);
        Assert.True(label == null);
    }

    [Fact]
    public void PausingSchedulesThreeRemindersAndResumingClearsThem()
    {
        LocalNotification.Scheduled.Clear();
        Boot();
        EngineHost.Pause(true);
        Assert.Empty(LocalNotification.Scheduled);
        EngineHost.Pause(false);

        TutorialManager.Instance.SetComplete();
        EngineHost.Pause(false);
        Assert.Empty(LocalNotification.Scheduled);
        EngineHost.Pause(true);
        Assert.Equal(new long[] { 86400000, 172800000, 259200000 }, LocalNotification.Scheduled.Select(n => n.DelayMs));
        EngineHost.Pause(false);
        Assert.Empty(LocalNotification.Scheduled);

        // Allowed once, the reminders come on the next run's quit too.
        Leave();
        LocalNotification.Scheduled.Clear();
        Boot();
        EngineHost.Quit();
        Assert.Equal(3, LocalNotification.Scheduled.Count);
    }

    static AudioSource[] Playing(string clip) => EngineHost.Roots.Where(r => r.name == "AudioSourceIns" && r.activeSelf)
        .Select(r => r.GetComponent<AudioSource>()).Where(s => s.clip != null && s.clip.name == clip).ToArray();

    [Fact]
    public void EventPlaysItsClipsAndTheSwitchesSilenceIt()
    {
        Boot();
        Assert.True(Playing("bg_music").Single().isPlaying);
        SimpleSoundManager.Instance.PlayMusic(GameDefine.SOUND_EVENT.merge);
        Assert.Single(Playing("sfx_merge"));
        EngineHost.Run(2);
        Assert.Empty(Playing("sfx_merge"));

        TopBar.instance.starImg.GetComponent<Button>().onClick.Invoke();
        EngineHost.Run(2);
        var profile = DialogManager.Instance.GetVisibleDialogById(DialogIndex.uiGarden_Profile).transform;
        // Music off and on twice leaves one source playing it; effects off and on (after the
        // profile button's click) still play on the shared source.
        for (int i = 0; i < 4; i++) profile.Find("audios/BGM/Button").GetComponent<Button>().onClick.Invoke();
        Assert.True(Playing("bg_music").Single().isPlaying);
        for (int i = 0; i < 2; i++) profile.Find("audios/SOUNDS/Button").GetComponent<Button>().onClick.Invoke();
        SimpleSoundManager.Instance.PlayMusic(GameDefine.SOUND_EVENT.click, true);
        EngineHost.Run(2);
        Assert.True(EngineHost.Roots.Single(r => r.name == "RootAudioSource").activeSelf);
        profile.Find("audios/SOUNDS/Button").GetComponent<Button>().onClick.Invoke();
        profile.Find("audios/BGM/Button").GetComponent<Button>().onClick.Invoke();
        SimpleSoundManager.Instance.PlayMusic(GameDefine.SOUND_EVENT.merge);
        Assert.Empty(Playing("sfx_merge"));
        Assert.DoesNotContain(Playing("bg_music"), s => s.isPlaying);

        Leave();
        Boot();
        SimpleSoundManager.Instance.PlayMusic(GameDefine.SOUND_EVENT.merge);
        Assert.Empty(Playing("sfx_merge"));
        Assert.Empty(Playing("bg_music"));
    }

    [Fact]
    public void StatisticsSurviveRestartWithPlayCountRaised()
    {
        Boot();
        var data = LocalStatisticsTracker.Instance.Data;
        string id = DataAPIManager.instance.GetUserID();
        Assert.Equal(1, data.playerData.numberOfPlayTime);
        Assert.True(data.playerData.lastPlayTime > DateTime.UtcNow.AddMinutes(-1));
        Assert.Matches("^[0-9]+$", id);
        Assert.Equal("Anynomous" + id, DataAPIManager.instance.GetName());
        data.playerData.isVipUser = true;
        data.playerData.vipType = 2;
        data.playerData.bougthVipTime = DateTime.UtcNow; // a VIP bought now, so the VIP watcher keeps it
        data.playerData.tutorialStep = 4;
        Leave();

        Boot();
        var player = LocalStatisticsTracker.Instance.Data.playerData;
        Assert.Equal((2, true, 2, 4), (player.numberOfPlayTime, player.isVipUser, player.vipType, player.tutorialStep));
        Assert.Equal((id, "Anynomous" + id), (DataAPIManager.instance.GetUserID(), DataAPIManager.instance.GetName()));
    }

    [Fact]
    public void PartsNoCodePlacesDoWhatTheirCodeSays()
    {
        Boot();
        // The boot canvas, kept across the scene change, takes the garden's camera.
        var canvas = ViewManager.instance.transform.parent.GetComponent<Canvas>();
        Assert.Equal((Camera.main, "UI"), (canvas.worldCamera, canvas.sortingLayerName));

        // No outside host answers: the watcher reports no connection; no picture arrives (the callback
        // gets null) and the coroutine's host removes itself.
        bool? online = null;
        var watcher = new GameObject("watcher").AddComponent<InternetConntectionWatcher>();
        watcher.CheckInternetImmediately(r => online = r);
        bool gotPicture = false;
        FBHelper.GetFBProfiePicWithID("42", t => gotPicture = t != null);
        Assert.True(EngineHost.RunUntil(() => online != null && !EngineHost.Roots.Any(r => r.name == "Coroutiner"), 600));
        Assert.False(online.Value || watcher.HasInternet || gotPicture);

        // The fairy drops a pooled coin every five frames; a coin below the view is put back.
        var fairy = new GameObject("fairy").AddComponent<MoneyFairy>();
        EngineHost.Run(1);
        Transform pool = EngineHost.Roots.Single(r => r.name == "CFX_SpawnSystem").transform;
        var coin = pool.GetChild(0);
        Assert.Equal(0f, coin.position.y);
        Assert.InRange(coin.position.x, -0.4f, 0.4f);
        coin.position = new Vector3(0f, -100f);
        EngineHost.Run(1);
        Assert.False(coin.gameObject.activeSelf);
        EngineHost.Run(5);
        Assert.Equal((1, true), (pool.childCount, coin.gameObject.activeSelf));
        EngineHost.RunSeconds(3f);
        Vector3 viewMin = Camera.main.ViewportToWorldPoint(Vector3.zero), viewMax = Camera.main.ViewportToWorldPoint(Vector3.one);
        Assert.InRange(fairy.transform.position.x, viewMin.x, viewMax.x);
        Assert.InRange(fairy.transform.position.y, -1.5f, 3f);

        // Dragged to the pointer on the 2D plane, and handed to the drop handler.
        var drag = new GameObject("drag").AddComponent<DragDropObject>();
        DragDropObject dropped = null;
        drag.onDrop = d => dropped = d;
        var pointer = new PointerEventData(null) { position = new Vector2(Screen.width / 2f, Screen.height / 2f) };
        drag.OnBeginDrag(pointer);
        pointer.position = Vector2.zero;
        drag.OnDrag(pointer);
        drag.OnEndDrag(pointer);
        Assert.Equal(new Vector3(viewMin.x, viewMin.y, 0f), drag.transform.position);
        Assert.Same(drag, dropped);

        // The time away since the last pause, shown when placed and again on return.
        DateTime away = DateTime.Now - new TimeSpan(1, 30, 5);
        PlayerPrefs.SetString("LastOnline", away.Ticks.ToString());
        PlayerPrefs.SetString("LastDayTimeOnline", away.ToString());
        var label = new GameObject("time", typeof(RectTransform)).AddComponent<TextMeshProUGUI>();
        var time = label.gameObject.AddComponent<TestTime>();
        time.text = label;
        time.a = "version 12b";
        EngineHost.Run(1);
        Assert.Equal(("1h 30m 05s", "12"), (label.text, time.b));
        EngineHost.Pause(true);
        EngineHost.Pause(false);
        Assert.Equal("0h 00m 00s", label.text);
    }
}
