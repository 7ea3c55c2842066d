/*
 * Lazily supplies one shared instance of T, and the static fields exist separately for each closed
 * generic type. On first access it looks for an existing T in the scene; if none is found, it
 * creates a GameObject, adds T to it and keeps it across scene loads. Awake registers the first
 * instance and destroys the objects of later duplicates. After any instance is destroyed, Instance
 * returns null so that no new object is created during shutdown.
 */
using UnityEngine;
using TabTale.Plugins.PSDK;
namespace TabTale.Plugins.PSDK
{
    public class PsdkSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static private object _lock = new object();

        private static T _instance;

        private static bool applicationIsQuitting = false;

        /// <summary>
        /// Access singleton instance thro' this propriety.
        /// </summary>
        public static T Instance
        {
            get
            {
                if (applicationIsQuitting)
                {
                    return null;
                }

                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = (T) FindObjectOfType(typeof(T));

                // When duplicates exist, the first one found is returned without creating
                // anything.
                if (FindObjectsOfType(typeof(T)).Length > 1)
                        {
                            Debug.LogError("[PsdkSingleton] Something went really wrong " +
                                           " - there should never be more than 1 singleton!" +
                                           " Reopenning the scene might fix it.");
                            return _instance;
                        }

                        if (_instance == null)
                        {
                            var go = new GameObject();
                            _instance = go.AddComponent<T>();
                            // For a type named "A.B.Widget", the object is named "Widget".
                            var nameParts = typeof(T).ToString().Split('.');
                            go.name = "" + nameParts[nameParts.Length-1];
                            DontDestroyOnLoad(go);
                        }
                    }

                    return _instance;
                }
            }
        }

        protected virtual void OnDestroy()
        {
            applicationIsQuitting = true;
        }

        protected virtual void Awake()
        {

            if(_instance)
                    {
               DestroyImmediate(gameObject);
                            // DestroyImmediate runs OnDestroy at once, which sets the quitting
                            // flag. Resetting it here keeps the duplicate's removal from disabling
                            // Instance.
                            applicationIsQuitting = false;
                    }
            else
            {
                DontDestroyOnLoad(gameObject);
                _instance = gameObject.GetComponent<T>();
            }
        }

    }
}
