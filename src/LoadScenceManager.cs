/*
 * Loads scenes by name or by build index and runs the caller's callback when loading ends.
 * Synchronous loads keep the target and callback in fields and match them when Unity reports the
 * scene as loaded. Asynchronous loads report progress to the current LoadingView each frame. Only
 * one pending callback is stored, so a second synchronous load started before the first finishes
 * replaces it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System;
using UnityEngine.UI;

public class LoadScenceManager : MonoBehaviour
{
    public static LoadScenceManager instance;
    System.Action callBackLoadScene;
    int currentIndexLoad;
    string currentNameLoad;
    private void Awake()
    {
        instance = this;
    }
    public void LoadScene(string name, Action callBack)
    {
        currentNameLoad = name;
        callBackLoadScene = callBack;
        SceneManager.LoadScene(name);
        // Subscribes for this load only; OnSceneLoaded unsubscribes.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }
    public void LoadScene(int index, Action callBack)
    {
        currentIndexLoad = index;
        callBackLoadScene = callBack;
        SceneManager.LoadScene(index);
        SceneManager.sceneLoaded += OnSceneLoaded;
    }
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
        // Each load sets only the name or the index, and the other field keeps its value from an
        // earlier call. A scene that matches neither field gets no callback.
        if (scene.name == currentNameLoad)
        {
            if (callBackLoadScene != null)
            {
                callBackLoadScene();
            }
        }
        else if (scene.buildIndex == currentIndexLoad)
        {
            if (callBackLoadScene != null)
            {
                callBackLoadScene();
            }
        }


    }
    public void LoadAsynScene(int index, Action callBack)
    {
        StartCoroutine(LoadAsynLoop(index, callBack));
    }
    /// <summary>
    /// Switches to the loading view first because the coroutine casts currentView to LoadingView.
    /// The int overload does no switch, so its caller must show that view itself.
    /// </summary>
    public void LoadAsynScene(string scenceName, Action callBack)
    {
      
        LoadingViewparam viewparam = new LoadingViewparam(20);
        ViewManager.instance.SwitchView(ViewIndex.uiLoading, viewparam);
        StartCoroutine(LoadAsynLoop(scenceName, callBack));
    }
    IEnumerator LoadAsynLoop(int index, Action callBack)
    {
        yield return new WaitForSeconds(1);
        LoadingView view = (LoadingView)ViewManager.instance.currentView;
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(index);
        while (!asyncLoad.isDone)
        {
            view.SettingLoadingSceneProgress(asyncLoad.progress);
            yield return null;
        }
        // Reports the final progress and then waits half a second before the callback. The name
        // overload calls back as soon as the load is done.
        view.SettingLoadingSceneProgress(asyncLoad.progress);
        yield return new WaitForSeconds(.5f);
        if (callBack != null)
        {
            callBack();
        }
    }
    IEnumerator LoadAsynLoop(string scenceName, Action callBack)
    {
        LoadingView view = (LoadingView)ViewManager.instance.currentView;
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(scenceName);
        // Lets the scene activate as soon as it is loaded; without this, isDone would stay false
        // and the loop would never end.
        asyncLoad.allowSceneActivation = true;
        while (!asyncLoad.isDone)
        {
            view.SettingLoadingSceneProgress(asyncLoad.progress);
            yield return null;
        }
        if (callBack != null)
        {
            callBack();
        }
    }

}
