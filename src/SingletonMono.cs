using UnityEngine;

/// <summary>
/// One live instance per type. Instance creates it on first use: from the prefab that the type's
/// [Prefab] names (kept across scenes when Persistent), or on a new GameObject named after T.
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                PrefabAttribute prefab = (PrefabAttribute)System.Attribute.GetCustomAttribute(typeof(T), typeof(PrefabAttribute));
                if (prefab != null)
                {
                    GameObject obj = (GameObject)Instantiate(Resources.Load(prefab.Path));
                    obj.name = typeof(T).Name;
                    if (prefab.Persistent)
                    {
                        DontDestroyOnLoad(obj);
                    }
                    _instance = obj.GetComponent<T>();
                }
                else
                {
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Registers this instance; a second instance of the same type removes itself.
    /// </summary>
    protected virtual void Awake()
    {
        if (_instance == null)
        {
            _instance = this as T;
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
        }
    }
}
