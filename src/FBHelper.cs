/*
 * Fetches a Facebook user's 200 by 200 profile picture from the Graph API and hands it to the
 * callback as a Texture2D. The download runs in a coroutine started through Coroutiner, because
 * FBHelper is not a MonoBehaviour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Networking;

public class FBHelper
{

    public static void GetFBProfiePicWithID(string facebookId, Action<Texture2D> callback)
    {
        string url = "https://graph.facebook.com/v3.1/" + facebookId + "/picture?width=200&height=200";
        Coroutiner.StartCoroutine(LoadImgEnumerator(url, callback));
    }

    private static IEnumerator LoadImgEnumerator(string imgURL, Action<Texture2D> callback)
    {
        using var www = new WWW(imgURL);
        yield return www;
        // On an error the callback gets null.
        callback(www.error != null ? null : www.texture);
    }
}
