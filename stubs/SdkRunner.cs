// Stand-in for the ad and sign-in SDKs' native side: delivers their callbacks on the player loop a frame later.
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class SdkRunner : MonoBehaviour
{
    static SdkRunner s_Instance;
    readonly List<(int frame, Action action)> m_Pending = new List<(int, Action)>();

    internal static void Later(Action action)
    {
        if (s_Instance == null)
        {
            var go = new GameObject("SdkRunner");
            DontDestroyOnLoad(go);
            s_Instance = go.AddComponent<SdkRunner>();
        }
        s_Instance.m_Pending.Add((Time.frameCount, action));
    }

    void Update()
    {
        int frame = Time.frameCount;
        var due = m_Pending.FindAll(p => p.frame < frame);
        m_Pending.RemoveAll(p => p.frame < frame);
        foreach (var p in due)
        {
            try { p.action(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
