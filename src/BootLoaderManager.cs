/*
 * Runs startup in stages. After a frame's delay it keeps its object alive across scene loads,
 * waits for ConfigManager's coroutine to finish and then loads saved data. It then schedules each
 * subsystem's setup on a later frame, stepping the current LoadingView's progress from 0.1 up to
 * 1. When the bar completes, it loads the Main scene and shows the main menu. Config must finish
 * before data, and data before every staged step, since those steps read saved settings and stats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Simple_Utility_Template;
using Services.LeaderBoard;

public class BootLoaderManager : MonoBehaviour
{
    IEnumerator Start()
    {
        yield return new WaitForSeconds(0);
        // Keeps this component alive through the Main scene load, since the staged coroutines and
        // the final callback run on it.
        DontDestroyOnLoad(gameObject);

        StartCoroutine(ConfigManager.Instance.InitConfig(() =>
        {
            // The current view must already be a LoadingView; any other view makes this cast throw
            // and startup stops here.
            var loadingView = (LoadingView)ViewManager.instance.currentView;
            loadingView.Settingprogess(0.1f);
            DataAPIManager.instance.InitData(() =>
            {
                loadingView.Settingprogess(0.2f);
                // All of these waits start in the same callback, so each frame count is measured
                // from the same frame. Stats load at frame 2, sound at 10, quests at 20 and so on,
                // and this order holds only while the counts keep increasing.
                StartCoroutine(UtilityHandler.WaitForFrames(2, () =>
                {
                    LocalStatisticsTracker.Instance.Load();
                    loadingView.Settingprogess(0.3f);
                }));

                StartCoroutine(UtilityHandler.WaitForFrames(10, () =>
                {
                    SimpleSoundManager.Instance.LoadResources();
                    loadingView.Settingprogess(0.4f);
                    // These flags come from the data loaded by InitData just above, so sound is
                    // configured only after that load.
                    if (DataAPIManager.instance.GetSound() == false)
                        SimpleSoundManager.Instance.TurnOffSFX();
                    if (DataAPIManager.instance.GetBGM() == false)
                        SimpleSoundManager.Instance.TurnOffBGMusic();
                    SimpleSoundManager.Instance.PlayMusic(GameDefine.SOUND_EVENT.bgMusic);
                }));
                StartCoroutine(UtilityHandler.WaitForFrames(20, () =>
                {
                    DailyQuestManager.Instance.SetUpDailyQuest();
                    loadingView.Settingprogess(0.5f);
                }));
                StartCoroutine(UtilityHandler.WaitForFrames(40, () =>
                {
                    SimpleResourcesManager.Instance.LoadResources();
                    loadingView.Settingprogess(0.6f);
                }));
                StartCoroutine(UtilityHandler.WaitForFrames(60, () =>
                {
                    AltalixLeaderBoardServices.Instance.Init();
                    loadingView.Settingprogess(0.7f);
                }));
                StartCoroutine(UtilityHandler.WaitForFrames(80, () =>
                {
                    TrackingManager.Instance.InitTracking();
                    loadingView.Settingprogess(0.8f);
                }));
                StartCoroutine(UtilityHandler.WaitForFrames(100, () =>
                {
                    RemoteConfigManager.Instance.InitializeFirebase();
                    RemoteConfigManager.Instance.FetchDataAsync();
                    AdsManager.Instance.InitAds();
                    AdsManager.Instance.LoadConfigFromFirebase();
                    loadingView.Settingprogess(0.9f);
                }));
                StartCoroutine(UtilityHandler.WaitForFrames(120, () =>
                {
                    loadingView.Settingprogess(1, () =>
                    {
                        TutorialManager.Instance.gameObject.SetActive(false);
                        LoadScenceManager.instance.LoadAsynScene("Main", () =>
                        {
                            // Stops only coroutines on this component; by this point the last
                            // staged step, at frame 120, has already run.
                            StopAllCoroutines();
                            SplashScene.Instance.DoTransition(0.5f);
                            ViewManager.instance.SwitchView(ViewIndex.uiMainMenu_Money);
                            TopBar.instance.OnShow();
                        });
                    });

                }));


            });
        }));
    }
}
