// Stand-in for DOTween's hidden DOTweenComponent: the one runner that steps every tween (DOTween and LeanTween) each frame.
using System;
using UnityEngine;

namespace DG.Tweening.Core
{
    internal sealed class TweenRunner : MonoBehaviour
    {
        static TweenRunner s_Instance;

        // The frame's scaled delta time.
        internal static event Action<float> Tick;
        // Raised when the runner is destroyed (EngineHost.Reset): every running tween is dropped.
        internal static event Action Cleared;

        internal static void Ensure()
        {
            if (s_Instance != null) return;
            var go = new GameObject("[DOTween]");
            DontDestroyOnLoad(go);
            s_Instance = go.AddComponent<TweenRunner>();
        }

        void Update()
        {
            Tick?.Invoke(Time.deltaTime);
        }

        void OnDestroy()
        {
            if ((object)s_Instance != this) return;
            s_Instance = null;
            Cleared?.Invoke();
        }
    }
}
