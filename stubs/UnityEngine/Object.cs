// Stand-in for UnityEngine.Object: names, the "Unity null" (a destroyed object compares equal to
// null), Destroy at the end of the frame, DestroyImmediate, DontDestroyOnLoad, and Instantiate,
// which clones a whole hierarchy and points every reference inside the clone at the cloned object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] readonly int m_id = ++s_nextId;
        [NonSerialized] string m_name = "";

        public virtual string name { get { return m_name; } set { m_name = value ?? ""; } }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() { return m_id; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && IsNull(this)); }
        public override int GetHashCode() { return m_id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        /// <summary>
        /// allowDestroyingAssets is ignored in this stub, so an asset is destroyed like any other
        /// object; Unity refuses to destroy an asset unless the flag is true and reports an error
        /// instead.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!IsNull(obj)) obj.DestroyNow();
        }
        internal virtual void DestroyNow() { m_destroyed = true; }

        /// <summary>
        /// In this stub an object that is not a root marks its whole root hierarchy to survive a
        /// load, and a Component marks the root of its GameObject; Unity applies DontDestroyOnLoad
        /// only to root GameObjects and logs a warning for a child.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            foreach (var root in Engine.Roots())
                foreach (var c in root.GetComponentsInChildren(type, false))
                    return c;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var all = new List<T>();
            foreach (var root in Engine.Roots())
                foreach (var c in root.GetComponentsInChildren(typeof(T), false))
                    all.Add((T)(object)c);
            return all.ToArray();
        }

        // ---- Instantiate ----
        public static Object Instantiate(Object original) { return Instantiate(original, null, true); }
        public static Object Instantiate(Object original, Transform parent) { return Instantiate(original, parent, false); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            var go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null)
                return original.CloneAsset();
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var clone = go.CloneTree(map);
            foreach (var pair in map)
                if (pair.Value is Component)
                    CopySerialized(pair.Key, pair.Value, map);
            Engine.AddRoot(clone);
            if (parent == null || instantiateInWorldSpace)
            {
                clone.transform.position = go.transform.position;
                clone.transform.rotation = go.transform.rotation;
            }
            if (parent != null)
                clone.transform.SetParent(parent, instantiateInWorldSpace);
            clone.ActivateTree();
            return original is GameObject ? clone : (Object)map[original];
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var o = Instantiate(original, null, true);
            var t = (o as GameObject)?.transform ?? (o as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return o;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

        /// <summary>Clone of a non-scene object (material, texture...): a copy of its fields.</summary>
        internal virtual Object CloneAsset()
        {
            // The copy keeps the original's name unchanged in this stub, whereas Unity's
            // Instantiate appends " (Clone)" to the name of the new object.
            var copy = (Object)MemberwiseClone();
            typeof(Object).GetField("m_id", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(copy, ++s_nextId);
            return copy;
        }

        // Fields copied on Instantiate: as Unity serializes them. The stand-ins' own components keep
        // their whole state; a script keeps its public and [SerializeField] fields, and its other
        // fields start from the field initializers, as a new instance.
        static readonly Dictionary<Type, List<FieldInfo>> s_fields = new Dictionary<Type, List<FieldInfo>>();
        static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> list;
            if (s_fields.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                bool builtIn = IsStandIn(t);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!builtIn && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    list.Add(f);
                }
            }
            s_fields[type] = list;
            return list;
        }
        static bool IsStandIn(Type t)
        {
            var n = t.Assembly.GetName().Name;
            return n == "UnityEngine.CoreModule" || n == "NGUI";
        }
        internal static void CopySerialized(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(from.GetType()))
            {
                bool ok;
                var v = CopyValue(f.GetValue(from), f.FieldType, map, out ok);
                if (ok) f.SetValue(to, v);
            }
        }
        static object CopyValue(object v, Type declared, Dictionary<object, object> map, out bool ok)
        {
            ok = true;
            if (v == null) return null;
            var t = v.GetType();
            if (v is Object)
            {
                object mapped;
                return map.TryGetValue(v, out mapped) ? mapped : v;
            }
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (t.IsArray)
            {
                var a = (Array)v;
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    bool eok;
                    var e = CopyValue(a.GetValue(i), t.GetElementType(), map, out eok);
                    if (eok) copy.SetValue(e, i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)v;
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var item in l)
                {
                    bool eok;
                    copy.Add(CopyValue(item, t.GetGenericArguments()[0], map, out eok));
                }
                return copy;
            }
            if (t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !(v is IDictionary))
            {
                var copy = Activator.CreateInstance(t, true);
                CopySerialized(v, copy, map);
                return copy;
            }
            ok = false;
            return null;
        }
    }

    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
}
