// Stand-in for Unity's SceneManager, Scene and LoadSceneMode (UnityEngine.SceneManagement).
//
// Scenes are built by the host: SceneBuilder(name) creates the scene's objects, BuildScenes lists the scene names
// by build index (as in the build settings; while it is empty any name loads, with build index -1).
// A load destroys the roots not kept by DontDestroyOnLoad, calls SceneBuilder, makes the scene active and raises
// sceneLoaded. As in Unity, LoadScene does not load at once: the load happens at the end of the current frame
// (called between frames: at the end of the next one). LoadSceneAsync's progress rises over three frames to 0.9,
// stays there while allowSceneActivation is false, and the load follows at the next frame's end; then isDone.
// Loads run one after another in the order asked. Before any load the active scene is build index 0.
// EngineHost.Reset drops pending loads, the active scene and the sceneLoaded subscribers (SceneBuilder and
// BuildScenes stay).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        internal string m_Name;
        internal int m_BuildIndex;

        public string name => m_Name;
        public int buildIndex => m_BuildIndex;
    }

    public static class SceneManager
    {
        public static Action<string> SceneBuilder;
        public static string[] BuildScenes = new string[0];

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        static Scene? s_Active;
        static readonly List<SceneLoadOperation> s_Pending = new List<SceneLoadOperation>();

        public static void LoadScene(string sceneName) => Queue(Find(sceneName), false);
        public static void LoadScene(int sceneBuildIndex) => Queue(Find(sceneBuildIndex), false);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Queue(Find(sceneName), true);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Queue(Find(sceneBuildIndex), true);

        static Scene? Find(string sceneName)
        {
            if (!string.IsNullOrEmpty(sceneName))
            {
                for (int i = 0; i < BuildScenes.Length; i++)
                    if (string.Equals(BuildScenes[i], sceneName, StringComparison.OrdinalIgnoreCase))
                        return new Scene { m_Name = BuildScenes[i], m_BuildIndex = i };
                if (BuildScenes.Length == 0) return new Scene { m_Name = sceneName, m_BuildIndex = -1 };
            }
            Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return null;
        }

        static Scene? Find(int index)
        {
            if (index >= 0 && index < BuildScenes.Length) return new Scene { m_Name = BuildScenes[index], m_BuildIndex = index };
            Debug.LogError($"Scene with build index: {index} couldn't be loaded because it has not been added to the build settings.");
            return null;
        }

        static SceneLoadOperation Queue(Scene? scene, bool async)
        {
            if (scene == null) return null;
            ModuleRunner.Ensure();
            var op = new SceneLoadOperation(scene.Value, async);
            s_Pending.Add(op);
            return op;
        }

        // Called by ModuleRunner at the end of each frame.
        internal static void EndOfFrame()
        {
            while (s_Pending.Count > 0)
            {
                var op = s_Pending[0];
                if (op.m_Async && !op.Advance()) return;
                s_Pending.RemoveAt(0);
                Load(op.m_Scene);
                op.Finish();
                if (op.m_Async) return;
            }
        }

        static void Load(Scene scene)
        {
            EngineHost.DestroyNonPersistentRoots();
            try { SceneBuilder?.Invoke(scene.m_Name); }
            catch (Exception e) { Debug.LogException(e); }
            s_Active = scene;
            try { sceneLoaded?.Invoke(scene, LoadSceneMode.Single); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void ResetState()
        {
            s_Pending.Clear();
            s_Active = null;
            sceneLoaded = null;
        }

        sealed class SceneLoadOperation : AsyncOperation
        {
            internal readonly Scene m_Scene;
            internal readonly bool m_Async;
            bool m_Ready;

            internal SceneLoadOperation(Scene scene, bool async) { m_Scene = scene; m_Async = async; }

            // One step per frame end; true when the scene should load now.
            internal bool Advance()
            {
                if (m_Ready && allowSceneActivation) return true;
                progress = Math.Min(0.9f, progress + 0.3f);
                if (progress >= 0.9f - 1e-4f) { progress = 0.9f; m_Ready = true; }
                return false;
            }

            internal void Finish()
            {
                progress = 1f;
                isDone = true;
            }
        }
    }
}
