// Stand-in for the Unity engine (UnityEngine...): headless, for running the game's scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Only None and HideAndDontSave are declared here, while Unity's HideFlags also names the
    /// single flags whose sum is 61, so code that tests or combines those flags will not compile
    /// against this stub.
    /// </summary>
    [Flags]
    public enum HideFlags { None = 0, HideAndDontSave = 61 }

    public partial class Object
    {
        static int s_NextId = 1;
        [NonSerialized] internal int m_InstanceId = s_NextId++;
        [NonSerialized] internal bool m_Destroyed;
        [NonSerialized] internal bool m_DestroyQueued;
        [NonSerialized] string m_Name = "";

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value ?? ""; }
        public HideFlags hideFlags { get; set; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override int GetHashCode() { return m_InstanceId; }
        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null && !(other is Object)) return false;
            return CompareBaseObjects(this, o);
        }

        internal virtual bool IsAlive { get { return !m_Destroyed; } }

        static bool CompareBaseObjects(Object a, Object b)
        {
            bool aNull = (object)a == null || !a.IsAlive;
            bool bNull = (object)b == null || !b.IsAlive;
            if (aNull && bNull) return true;
            if (aNull || bNull) return false;
            return ReferenceEquals(a, b);
        }
        public static bool operator ==(Object x, Object y) { return CompareBaseObjects(x, y); }
        public static bool operator !=(Object x, Object y) { return !CompareBaseObjects(x, y); }
        public static implicit operator bool(Object exists) { return (object)exists != null && exists.IsAlive; }

        // Copy of a non-GameObject asset (material, texture, scriptable object...).
        internal virtual Object CloneAsset()
        {
            Object o = (Object)MemberwiseClone();
            o.m_InstanceId = s_NextId++;
            o.m_Destroyed = false;
            o.m_DestroyQueued = false;
            return o;
        }

        // Called once when the object is destroyed.
        internal virtual void DestroyNow() { m_Destroyed = true; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if ((object)obj == null || obj.m_Destroyed) return;
            EngineLoop.QueueDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        /// <summary>
        /// The allowDestroyingAssets argument is ignored here, so any object is destroyed at once;
        /// Unity refuses to destroy an asset unless this argument is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if ((object)obj == null || obj.m_Destroyed) return;
            obj.DestroyNow();
        }

        /// <summary>
        /// Unity applies DontDestroyOnLoad only to a root GameObject and warns for any other; this
        /// stub instead marks the root of the target's hierarchy, so a child passed in keeps its
        /// whole tree.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component c) go = c.gameObject;
            if ((object)go == null) return;
            go.transform.root.gameObject.m_DontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }

        public static Object Instantiate(Object original) { return Clone(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace, null, null); }

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if ((object)srcComp != null) srcGo = srcComp.gameObject;
            if ((object)srcGo == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = ObjectCloner.CloneTree(srcGo, map);
            clone.name = srcGo.name + "(Clone)";
            Transform t = clone.transform;
            if (pos.HasValue)
            {
                t.SetParent(parent, false);
                t.position = pos.Value;
                t.rotation = rot.Value;
            }
            else if (parent != null)
            {
                // Unity: the copy's local values are the original's when instantiateInWorldSpace is false;
                // world values are the original's when it is true.
                Vector3 wp = srcGo.transform.position; Quaternion wr = srcGo.transform.rotation;
                t.SetParent(parent, false);
                if (worldStays) { t.position = wp; t.rotation = wr; }
            }
            ObjectCloner.FixFields(map);
            clone.ActivateTree();
            if ((object)srcComp != null) return (Object)map[srcComp];
            return clone;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectOfType(type, false); }
        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            foreach (Object o in EnumerateObjects(type, includeInactive)) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return EnumerateObjects(typeof(T), false).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type) { return EnumerateObjects(type, false).ToArray(); }

        internal static IEnumerable<Object> EnumerateObjects(Type type, bool includeInactive)
        {
            foreach (GameObject go in GameObject.s_All.ToArray())
            {
                if (!go || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsAssignableFrom(typeof(GameObject))) { yield return go; continue; }
                foreach (Component c in go.m_Components.ToArray())
                    if (c && type.IsInstanceOfType(c)) yield return c;
            }
            foreach (Object o in ScriptableObject.s_Live.ToArray())
                if (o && type.IsInstanceOfType(o)) yield return o;
        }
    }

    public class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> s_Live = new List<ScriptableObject>();
        public ScriptableObject() { s_Live.Add(this); }
        internal override Object CloneAsset() { Object o = base.CloneAsset(); s_Live.Add((ScriptableObject)o); return o; }
        internal override void DestroyNow() { if (m_Destroyed) return; EngineLoop.CallMessage(this, "OnDisable"); EngineLoop.CallMessage(this, "OnDestroy"); base.DestroyNow(); s_Live.Remove(this); }
    }

    // Copies a GameObject tree: serialized fields of every component, references into the tree remapped.
    internal static class ObjectCloner
    {
        internal static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name, true);
            map[src] = go;
            go.tag = src.tag; go.layer = src.layer; go.m_ActiveSelf = src.m_ActiveSelf; go.hideFlags = src.hideFlags;
            Transform st = src.transform;
            if (st is RectTransform) go.SwapToRectTransform();
            Transform t = go.transform;
            map[st] = t;
            t.CopyLocalFrom(st);
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || !c) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.name = go.name;
                go.AttachComponent(nc);
                map[c] = nc;
            }
            foreach (Transform child in st.m_Children.ToArray())
            {
                if (!child) continue;
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.SetParentRaw(t);
            }
            return go;
        }

        internal static void FixFields(Dictionary<object, object> map)
        {
            foreach (var kv in map.ToArray())
            {
                if (kv.Key is Component src && !(src is Transform))
                {
                    var dst = (Component)kv.Value;
                    CopyFields(src, dst, src.GetType(), map, 0);
                }
            }
        }

        static readonly Assembly s_Engine = typeof(Object).Assembly;

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral) return false;
            if (f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (f.DeclaringType.Assembly == s_Engine) return true;
            if (f.Name.Contains("k__BackingField")) return f.IsDefined(typeof(SerializeField), false);
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f)) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (f.DeclaringType.Assembly != s_Engine && !SerializableType(f.FieldType)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                }
            }
        }

        // The field types the engine serializes in game scripts (others keep the value the constructor gave).
        static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            if (t.IsInterface || t.IsAbstract || t.IsGenericTypeDefinition) return false;
            if (t.Assembly == s_Engine) return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
            return t.IsDefined(typeof(SerializableAttribute), false) && !(t.IsGenericType && t.Namespace != null && t.Namespace.StartsWith("System"));
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object uo) { object m; return map.TryGetValue(uo, out m) ? m : v; }
            Type vt = v.GetType();
            if (vt.IsPrimitive || vt.IsEnum || v is string || v is Delegate) return v;
            // Past six levels of nesting the value is shared rather than copied, so the clone and
            // the original point to the same object; Unity copies serialized data down to a depth
            // of ten.
            if (depth > 6) return v;
            if (vt.IsArray)
            {
                var a = (Array)v;
                var na = Array.CreateInstance(vt.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)v;
                var nl = (IList)Activator.CreateInstance(vt);
                foreach (object o in l) nl.Add(CopyValue(o, map, depth + 1));
                return nl;
            }
            if (v is IDictionary d && vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var nd = (IDictionary)Activator.CreateInstance(vt);
                foreach (DictionaryEntry e in d) nd[e.Key] = CopyValue(e.Value, map, depth + 1);
                return nd;
            }
            // A struct is returned as it is, so Object references inside it still point into the
            // source tree; Unity remaps such references to the copies when it instantiates.
            if (vt.IsValueType) return v;
            if (vt.IsDefined(typeof(SerializableAttribute), false) && vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                && !(v is IDictionary))
            {
                object n = Activator.CreateInstance(vt, true);
                CopyFields(v, n, vt, map, depth + 1);
                return n;
            }
            return v;
        }
    }
}
