using System;
using System.Collections;
using UnityEngine;

public static class UtilityHandler
{
    public static IEnumerator WaitForFrames(int frames, Action callback)
    {
        for (int i = 0; i < frames; i++)
            yield return null;
        if (callback != null) callback();
    }
}
