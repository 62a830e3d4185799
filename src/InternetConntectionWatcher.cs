/*
 * Tracks whether the device can actually reach the internet, not just whether a network is up.
 * When Unity reports carrier or LAN reachability, it requests a web page and counts a response
 * without error as online. A check starts on Awake, again from LateUpdate once more than 300
 * seconds have passed, and on demand through CheckInternetImmediately, whose callback gets the
 * result. HasInternet reads false while a check is in progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Simple_Utility_Template;
using UnityEngine;

public class InternetConntectionWatcher : Singleton_Template<InternetConntectionWatcher>
{
    private bool m_HasInternet;

    private bool m_HasCheckNetworkDone;

    private DateTime m_dtLastTimeCheckWifi;

    public bool HasInternet
    {
        get
        {
            return m_HasInternet;
        }
    }

    private void Awake()
    {
        StartCoroutine(f_Private_CheckWifi());
    }

    private void LateUpdate()
    {
        TimeSpan sinceLastCheck = DateTime.UtcNow.Subtract(m_dtLastTimeCheckWifi);
        if (sinceLastCheck.TotalSeconds > 300){
            // Stamped before the coroutine starts, so the following frames do not launch duplicate
            // checks while the request is pending.
            m_dtLastTimeCheckWifi = DateTime.Now;
            StartCoroutine(f_Private_CheckWifi());
        }
    }

    private IEnumerator f_Private_CheckWifi(Action<bool> cb = null)
    {
        m_dtLastTimeCheckWifi = DateTime.UtcNow;
        m_HasInternet = false;
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            WWW www = new WWW("http://www.google.com");
            yield return www;

            if (!String.IsNullOrEmpty(www.error))
            {
                m_HasInternet = false;
            }
            else
            {
                m_HasInternet = true;
            }
            m_HasCheckNetworkDone = true;
        }
        else
        {
            m_HasCheckNetworkDone = true;
            m_HasInternet = false;
        }
        if(cb != null)
        {
            cb(m_HasInternet);
        }
    }

    public void CheckInternetImmediately(Action<bool> cb)
    {
        StartCoroutine(f_Private_CheckWifi(cb));
    }
}
