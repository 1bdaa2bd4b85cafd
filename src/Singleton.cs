/*
 * Lazy per-type singleton: Instance returns a scene object of type T if one is found. Otherwise it
 * creates one on a new GameObject named after T that survives scene loads. Each T gets its own
 * static instance and lock.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;
    static object m_Lock = new object();
    public static T Instance
    {
        get
        {
            lock (m_Lock)
            {
                if (instance == null)
                {
                    instance = (T)FindObjectOfType(typeof(T));

                    if (instance == null)
                    {
                        var go = new GameObject();
                        instance = go.AddComponent<T>();
                        go.name = typeof(T).Name;
                        DontDestroyOnLoad(go);
                    }
                }
            }

            return instance;
        }
    }
}
