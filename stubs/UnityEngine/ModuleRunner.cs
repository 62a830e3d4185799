// Stand-in for the end-of-frame work of Unity's player loop that the modules need (scene loads, one-frame input states).
//
// A persistent root object "[EngineModules]" with this component is created lazily by the first scene load or
// Input setter. Its coroutine runs after each frame's LateUpdate and end-of-frame coroutines: pending scene loads
// happen there, and Input's one-frame states (button/key down and up, touch phases) end there. EngineHost.Reset
// destroys it like every root; its OnDestroy clears the module state (input, pending loads, sceneLoaded
// subscribers, active scene) and the next use creates a new one.
using System;
using System.Collections;

namespace UnityEngine
{
    internal sealed class ModuleRunner : MonoBehaviour
    {
        static ModuleRunner s_Instance;

        internal static void Ensure()
        {
            if (s_Instance != null) return;
            var go = new GameObject("[EngineModules]");
            DontDestroyOnLoad(go);
            s_Instance = go.AddComponent<ModuleRunner>();
            s_Instance.StartCoroutine(s_Instance.EndOfFrames());
        }

        IEnumerator EndOfFrames()
        {
            var wait = new WaitForEndOfFrame();
            while (true)
            {
                yield return wait;
                try { SceneManagement.SceneManager.EndOfFrame(); }
                catch (Exception e) { Debug.LogException(e); }
                Input.EndOfFrame();
            }
        }

        void OnDestroy()
        {
            if ((object)s_Instance != this) return;
            s_Instance = null;
            Input.ResetState();
            SceneManagement.SceneManager.ResetState();
        }
    }
}
