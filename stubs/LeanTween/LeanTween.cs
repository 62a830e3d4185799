// Stand-in for LeanTween: delayed calls, stepped by the shared tween runner.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

/// <summary>
/// Has no fluent setters such as setOnComplete, which LeanTween's LTDescr offers.
/// </summary>
public class LTDescr
{
    static int s_NextId;

    internal float time, passed;
    internal Action onComplete;
    internal bool active = true;

    public int id { get; } = ++s_NextId;
}

public static class LeanTween
{
    static readonly List<LTDescr> s_Calls = new List<LTDescr>();

    static LeanTween()
    {
        TweenRunner.Tick += Update;
        TweenRunner.Cleared += () =>
        {
            foreach (var d in s_Calls) d.active = false;
            s_Calls.Clear();
        };
    }

    // Fires after delayTime seconds of scaled time.
    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        TweenRunner.Ensure();
        var d = new LTDescr { time = delayTime, onComplete = callback };
        s_Calls.Add(d);
        return d;
    }

    public static void cancel(int uniqueId)
    {
        foreach (var d in s_Calls)
            if (d.id == uniqueId) d.active = false;
        s_Calls.RemoveAll(d => !d.active);
    }

    static void Update(float deltaTime)
    {
        foreach (var d in s_Calls.ToArray())
        {
            if (!d.active) continue;
            d.passed += deltaTime;
            if (d.passed + 1e-5f < d.time) continue;
            d.active = false;
            s_Calls.Remove(d);
            try { d.onComplete?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
