/*
 * Static helpers that create objects from Resources paths or prefabs and attach them under a
 * parent with one of three placement options. Every creation path goes through SetParent, and the
 * component forms then fetch or add the asked component, so a missing prefab still yields a usable
 * object.
 */
using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// Loads prefabs from Resources and places them. A prefab that is not there gives a bare object
    /// named after its path, holding the asked component, so the caller can go on.
    /// </summary>
    public static class CocoLoad
    {
        /// <summary>
        /// Non resets to the parent's origin, Local keeps the object's local position, rotation and
        /// scale, World keeps its world pose.
        /// </summary>
        public enum TransStayOption
        {
            Non,
            Local,
            World,
        }

        public static GameObject Instantiate(string path, Transform parent = null, TransStayOption option = TransStayOption.Local)
        {
            GameObject prefab = Resources.Load<GameObject>(path);
            GameObject go;
            if (prefab != null)
            {
                go = Object.Instantiate(prefab);
                // The prefab's name is copied so the clone is not left with Unity's clone suffix.
                go.name = prefab.name;
            }
            else
            {
                Debug.LogWarning("CocoLoad: no prefab at " + path);
                go = new GameObject(System.IO.Path.GetFileName(path));
            }
            SetParent(go.transform, parent, option);
            return go;
        }

        public static T Instantiate<T>(string path, Transform parent = null, TransStayOption option = TransStayOption.Local) where T : Component
        {
            return GetOrAddComponent<T>(Instantiate(path, parent, option));
        }

        public static T InstantiateOrCreate<T>(string path, Transform parent = null, TransStayOption option = TransStayOption.Local) where T : Component
        {
            // Same as Instantiate<T>: a missing prefab already yields a created object.
            return Instantiate<T>(path, parent, option);
        }

        public static GameObject InstantiateOrCreate(string path, Transform parent = null, TransStayOption option = TransStayOption.Local)
        {
            // Same as Instantiate, kept under this name for callers.
            return Instantiate(path, parent, option);
        }

        public static T InstantiateOrCreate<T>(GameObject prefab, Transform parent = null, TransStayOption option = TransStayOption.Local) where T : Component
        {
            // A null prefab gives a bare object named after T; a real prefab's clone keeps Unity's
            // default clone name here.
            GameObject go = prefab != null ? Object.Instantiate(prefab) : new GameObject(typeof(T).Name);
            SetParent(go.transform, parent, option);
            return GetOrAddComponent<T>(go);
        }

        public static T GetOrAddComponent<T>(GameObject go) where T : Component
        {
            T component = go.GetComponent<T>();
            // An existing component is reused, so no object ends up with two of T added by this
            // helper.
            return component != null ? component : go.AddComponent<T>();
        }

        public static void SetParent(Component target, Transform parent, TransStayOption option)
        {
            if (target == null) return;
            Transform trans = target.transform;
            if (option == TransStayOption.World)
            {
                // With worldPositionStays true, local values are recomputed so the object keeps
                // its world pose under the new parent.
                trans.SetParent(parent, true);
                return;
            }
            // The local values are read before reparenting; with Local, a prefab at local (0, 5,
            // 0) is again at (0, 5, 0) under the new parent.
            Vector3 localPosition = trans.localPosition;
            Quaternion localRotation = trans.localRotation;
            Vector3 localScale = trans.localScale;
            trans.SetParent(parent, false);
            if (option == TransStayOption.Non)
            {
                // Non puts the object at the parent's origin with no rotation and unit scale,
                // whatever the prefab held.
                trans.localPosition = Vector3.zero;
                trans.localRotation = Quaternion.identity;
                trans.localScale = Vector3.one;
            }
            else
            {
                trans.localPosition = localPosition;
                trans.localRotation = localRotation;
                trans.localScale = localScale;
            }
        }
    }
}
