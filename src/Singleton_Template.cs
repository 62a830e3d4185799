using UnityEngine;

namespace Simple_Utility_Template
{
    /// <summary>
    /// One shared instance per type: the scene's object when there is one, else a new object that
    /// survives scene loads. The first one found is kept, even after it is deactivated.
    /// </summary>
    public class Singleton_Template<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>(true);
                    if (instance == null)
                    {
                        GameObject go = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(go);
                        instance = go.AddComponent<T>();
                    }
                }
                return instance;
            }
        }
    }
}
