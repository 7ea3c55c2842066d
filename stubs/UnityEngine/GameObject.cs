// Stand-in for the Unity engine (UnityEngine...): headless, for running the game's scripts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed partial class GameObject : Object
    {
        internal static readonly List<GameObject> s_All = new List<GameObject>();
        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal bool m_DontDestroy;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { ActivateTree(); }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) if (t == typeof(RectTransform)) SwapToRectTransform();
            foreach (Type t in components) if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponentNoInit(t);
            ActivateTree();
        }
        internal GameObject(string name, bool raw)
        {
            this.name = name;
            m_Components.Add(new Transform { m_GameObject = this });
            s_All.Add(this);
        }

        public Transform transform { get { return (Transform)m_Components[0]; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag here, with null becoming "Untagged", whereas the engine
        /// throws for a tag that is not defined in the project's tag list.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
        /// <summary>
        /// Any integer is stored as is, whereas the engine only accepts layers 0 to 31 and reports
        /// an error for others.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed) return false;
                for (Transform t = transform; t != null; t = t.m_Parent) if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }
        [Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        /// <summary>
        /// A plain string comparison, so an undefined tag just gives false here, while the engine
        /// also reports that the tag is not defined.
        /// </summary>
        public bool CompareTag(string tag) { return m_Tag == tag; }

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value) return;
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            bool after = activeInHierarchy;
            if (before == after) return;
            if (after) ActivateTree(); else DeactivateTree();
        }

        // Awake/OnEnable for every component in the subtree that is now active.
        internal void ActivateTree()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in m_Components.ToArray())
            {
                if (!activeInHierarchy) return;
                if (c is Behaviour b && !b.m_Destroyed) b.OnBecameActive();
            }
            foreach (Transform child in transform.m_Children.ToArray())
                if (child && child.m_GameObject.m_ActiveSelf) child.m_GameObject.ActivateTree();
        }

        internal void DeactivateTree()
        {
            foreach (Component c in m_Components.ToArray())
                if (c is Behaviour b && !b.m_Destroyed) b.OnBecameInactive();
            foreach (Transform child in transform.m_Children.ToArray())
                if (child && child.m_GameObject.m_ActiveSelf) child.m_GameObject.DeactivateTree();
        }

        internal void SwapToRectTransform()
        {
            Transform old = transform;
            if (old is RectTransform) return;
            var rt = new RectTransform { m_GameObject = this };
            rt.CopyLocalFrom(old);
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) { int i = old.m_Parent.m_Children.IndexOf(old); old.m_Parent.m_Children[i] = rt; }
            rt.m_Children.AddRange(old.m_Children);
            foreach (Transform c in rt.m_Children) c.m_Parent = rt;
            m_Components[0] = rt;
            old.m_Destroyed = true;
        }

        internal void AttachComponent(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
        }

        Component AddComponentNoInit(Type type)
        {
            if (type == null) return null;
            if (type == typeof(RectTransform)) { SwapToRectTransform(); return transform; }
            if (type == typeof(Transform)) return transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type r in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (r != null && GetComponent(r) == null && !r.IsAbstract) AddComponentNoInit(r);
            if (type.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(type) != null) return null;
            Component c = (Component)Activator.CreateInstance(type, true);
            FillSerializedEvents(c);
            AttachComponent(c);
            return c;
        }

        /// <summary>As the engine's serializer does, a serialized event field of a new component is never null.</summary>
        static void FillSerializedEvents(Component c)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                    if (typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && f.GetValue(c) == null)
                        f.SetValue(c, Activator.CreateInstance(f.FieldType, true));
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            int before = m_Components.Count;
            Component c = AddComponentNoInit(componentType);
            if (activeInHierarchy)
                for (int i = before; i < m_Components.Count; i++)
                    if (m_Components[i] is Behaviour b && activeInHierarchy) b.OnBecameActive();
            return c;
        }

        internal void RemoveComponent(Component c) { m_Components.Remove(c); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { return m_Components.Where(c => !c.m_Destroyed && c is T).Cast<T>().ToArray(); }

        internal IEnumerable<GameObject> Subtree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in transform.m_Children.ToArray())
                if (child) foreach (GameObject g in child.m_GameObject.Subtree(includeInactive)) yield return g;
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (GameObject g in Subtree(includeInactive)) { Component c = g.GetComponent(type); if (c != null) return c; }
            return null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Subtree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray(); }

        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }
        public T GetComponentInParent<T>(bool includeInactive) { return (T)(object)GetComponentInParent(typeof(T), includeInactive); }
        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (Transform t = transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
                Component c = t.m_GameObject.GetComponent(type); if (c != null) return c;
            }
            return null;
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (Component c in m_Components.ToArray())
                if (c is MonoBehaviour && c) any |= EngineLoop.CallMessage(c, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal static IEnumerable<GameObject> Roots() { return s_All.Where(g => g && g.transform.m_Parent == null).ToArray(); }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            string path = name.TrimStart('/');
            foreach (GameObject root in Roots())
            {
                if (!root.activeInHierarchy) continue;
                string[] parts = path.Split('/');
                if (root.name == parts[0])
                {
                    if (parts.Length == 1) return root;
                    Transform t = root.transform.Find(path.Substring(parts[0].Length + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            if (rooted) return null;
            foreach (GameObject g in s_All.ToArray())
            {
                if (!g || !g.activeInHierarchy) continue;
                if (path.Contains("/"))
                {
                    Transform t = g.transform.Find(path);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                else if (g.name == path) return g;
            }
            return null;
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            if (activeInHierarchy) DeactivateTree();
            DestroyTree();
            Transform t = transform;
            if (t.m_Parent != null) { t.m_Parent.m_Children.Remove(t); t.m_Parent = null; }
        }

        // As the engine does: OnDestroy runs parent first, and the whole tree stays reachable until every OnDestroy has run.
        void DestroyTree()
        {
            GameObject[] tree = Subtree(true).ToArray();
            foreach (GameObject g in tree)
                foreach (Component c in g.m_Components.ToArray())
                    if (!c.m_Destroyed && c is Behaviour b && b.m_Awoken) EngineLoop.CallMessage(b, "OnDestroy");
            foreach (GameObject g in tree) g.MarkDestroyed();
        }

        void MarkDestroyed()
        {
            foreach (Component c in m_Components) c.m_Destroyed = true;
            m_Destroyed = true;
            s_All.Remove(this);
        }
    }
}
