/*
 * Lazy singleton base. GetInstance finds the scene's T on first use and caches it, and OnDestroy
 * clears the cache.
 */
using UnityEngine;

public abstract class MonoSingletonManager<T> : MonoBehaviour where T : MonoSingletonManager<T>
{
    protected static T instance;

    public static T GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<T>();
        }

        return instance;
    }

    /// <summary>
    /// Destroying any instance of T clears the cache, even an instance that is not the cached one.
    /// </summary>
    protected virtual void OnDestroy()
    {
        instance = null;
    }
}
