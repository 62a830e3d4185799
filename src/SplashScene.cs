using System.Collections;
using Simple_Utility_Template;
using UnityEngine;

/// <summary>
/// Full-screen cover over a scene change, on the cover object itself: DoTransition shows it and
/// hides it again after the given seconds.
/// </summary>
public class SplashScene : Singleton_Template<SplashScene>
{
    public void DoTransition(float time)
    {
        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(HideAfter(time));
    }

    private IEnumerator HideAfter(float time)
    {
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
    }
}
