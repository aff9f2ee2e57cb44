// Stand-in for Unity's GameObject, Component, Behaviour and MonoBehaviour: the object model and the
// life cycle (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), called by
// reflection as Unity does, with the frame loop in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
    public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_components = new List<Component>();
        [NonSerialized] internal Transform m_transform;
        [NonSerialized] internal bool m_activeSelf = true;
        [NonSerialized] internal bool m_dontDestroy;
        [NonSerialized] bool m_asset;
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(new Transform());
            Engine.AddRoot(this);
            if (components != null)
                foreach (var t in components)
                    AddComponent(t);
        }
        GameObject(bool clone) { }

        /// <summary>An object outside the scene, as a prefab loaded from a bundle: never active in the hierarchy.</summary>
        internal static GameObject CreateAsset(string name)
        {
            var go = new GameObject(name);
            Engine.RemoveRoot(go);
            go.m_asset = true;
            return go;
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get { return m_activeSelf && !m_destroyed && !m_asset && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
        }
        public bool CompareTag(string t) { return tag == t; }

        public static GameObject Find(string name)
        {
            foreach (var root in Engine.Roots())
                foreach (var t in root.GetComponentsInChildren<Transform>())
                    if (t.name == name) return t.gameObject;
            return null;
        }

        public void SetActive(bool value)
        {
            if (value == m_activeSelf) return;
            bool was = activeInHierarchy;
            if (!value && was) transform.ForEachActive(go => go.SendDeactivating());
            m_activeSelf = value;
            if (value && activeInHierarchy) ActivateTree();
        }

        // Awake and OnEnable for every component of the active part of this tree.
        internal void ActivateTree()
        {
            if (!activeInHierarchy) return;
            foreach (var go in transform.ActiveTree())
                foreach (var c in go.m_components.ToArray())
                    if (go.activeInHierarchy && c.gameObject == go) c.OnActivated();
        }
        internal void SendDeactivating()
        {
            foreach (var c in m_components.ToArray())
            {
                c.OnDeactivated();
                // A deactivated game object stops its behaviours' coroutines; disabling one does not.
                if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
            }
        }

        internal void Attach(Component c)
        {
            c.m_gameObject = this;
            var t = c as Transform;
            if (t != null)
            {
                if (m_transform != null)
                {
                    t.TakeOver(m_transform);
                    m_components[m_components.IndexOf(m_transform)] = t;
                }
                else m_components.Add(t);
                m_transform = t;
            }
            else m_components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (rt != null && GetComponent(rt) == null)
                        AddComponent(rt);
            if (typeof(Transform).IsAssignableFrom(type) && m_transform != null && type.IsInstanceOfType(m_transform))
                return m_transform;
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy) c.OnActivated();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in m_components)
                if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in m_components) if (c is T && !c.m_destroyed) l.Add((T)(object)c); return l.ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (var c in GetComponentsInChildren(type, includeInactive)) return c;
            return null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            foreach (var c in GetComponentsInChildren(typeof(T), includeInactive)) l.Add((T)(object)c);
            return l.ToArray();
        }
        internal IEnumerable<Component> GetComponentsInChildren(Type type, bool includeInactive)
        {
            foreach (var go in transform.Tree(includeInactive))
                foreach (var c in go.m_components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.m_destroyed) yield return c;
        }
        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }
        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                var c = t.gameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy)
                    l.AddRange(t.gameObject.GetComponents<T>());
            return l.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var c in m_components.ToArray())
            {
                // Messages are sent even when the game object is inactive, while Unity's
                // SendMessage does not reach inactive objects.
                if (!(c is MonoBehaviour) || c.m_destroyed) continue;
                var m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m == null) continue;
                var ps = m.GetParameters();
                m.Invoke(c, ps.Length == 0 ? null : new[] { value });
                received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal GameObject CloneTree(Dictionary<object, object> map)
        {
            var clone = new GameObject(true) { name = name + (map.Count == 0 ? "(Clone)" : ""), layer = layer, tag = tag, hideFlags = hideFlags };
            clone.m_activeSelf = m_activeSelf;
            map[this] = clone;
            foreach (var c in m_components)
            {
                if (c.m_destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.Attach(cc);
                map[c] = cc;
            }
            clone.m_transform.CopyLocal(m_transform);
            foreach (var child in m_transform.Children())
                child.gameObject.CloneTree(map).m_transform.AttachTo(clone.m_transform);
            return clone;
        }

        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            if (activeInHierarchy) transform.ForEachActive(go => go.SendDeactivating());
            foreach (var child in transform.Children()) child.gameObject.DestroyNow();
            foreach (var c in m_components.ToArray()) c.DestroyNow();
            transform.AttachTo(null);
            Engine.RemoveRoot(this);
            m_destroyed = true;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_gameObject;
        [NonSerialized] internal bool m_awoken;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public override string name { get { return m_gameObject != null ? m_gameObject.name : base.name; } set { if (m_gameObject != null) m_gameObject.name = value; else base.name = value; } }
        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
        public bool CompareTag(string t) { return m_gameObject.tag == t; }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInParent<T>(includeInactive); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
        public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }

        // The life cycle: only behaviours run script messages.
        internal virtual void OnActivated() { m_awoken = true; }
        internal virtual void OnDeactivated() { }
        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            if (m_gameObject != null && m_gameObject.activeInHierarchy && !(this is Transform)) OnDeactivated();
            OnDestroying();
            m_destroyed = true;
            if (m_gameObject != null && !(this is Transform) && !m_gameObject.m_destroyed)
                m_gameObject.m_components.Remove(this);
        }
        internal virtual void OnDestroying() { }
        internal override Object CloneAsset() { return Instantiate(this, null, true); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        [NonSerialized] internal bool m_enabledCalled;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_gameObject == null || !m_gameObject.activeInHierarchy) return;
                if (value) OnActivated(); else OnDeactivated();
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && m_gameObject.activeInHierarchy; } }

        internal override void OnActivated()
        {
            if (!m_awoken) { m_awoken = true; Engine.Call(this, "Awake"); }
            if (m_Enabled && !m_enabledCalled && !m_destroyed && m_gameObject.activeInHierarchy)
            {
                m_enabledCalled = true;
                Engine.Call(this, "OnEnable");
                Engine.Track(this);
            }
        }
        internal override void OnDeactivated()
        {
            if (!m_enabledCalled) return;
            m_enabledCalled = false;
            Engine.Call(this, "OnDisable");
        }
        internal override void OnDestroying() { if (m_awoken) Engine.Call(this, "OnDestroy"); }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_started;
        [NonSerialized] internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();
        public bool useGUILayout { get; set; }

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            m_coroutines.Add(co);
            co.Run();
            return co;
        }
        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) { routine.Stop(); m_coroutines.Remove(routine); }
        }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in m_coroutines.ToArray())
                if (co.Routine == routine) StopCoroutine(co);
        }
        public void StopAllCoroutines()
        {
            foreach (var co in m_coroutines.ToArray()) co.Stop();
            m_coroutines.Clear();
        }
        public void Invoke(string methodName, float time)
        {
            // This runs as a coroutine here, so StopAllCoroutines or deactivating the game object
            // also cancels it; in Unity, StopAllCoroutines leaves an Invoke running. This stub has
            // no CancelInvoke.
            StartCoroutine(InvokeAfter(methodName, time));
        }
        IEnumerator InvokeAfter(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Call(this, methodName);
        }

        internal override void OnDestroying()
        {
            StopAllCoroutines();
            base.OnDestroying();
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// This only constructs the object, while Unity's CreateInstance also calls the new
        /// instance's Awake and OnEnable.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
    }
}
