/*
 * Starts a coroutine from any code by spawning a host GameObject whose CoroutinerInstance runs the
 * iterator, then removes itself.
 */
using System.Collections;
using UnityEngine;

public class Coroutiner {

    public static Coroutine StartCoroutine(IEnumerator iterationResult)
    {
        GameObject newGameObject = new GameObject("Coroutiner");
        CoroutinerInstance coroutiner = (CoroutinerInstance)newGameObject.AddComponent(typeof(CoroutinerInstance));
        return coroutiner.ProcessWork(iterationResult);
    }

}
