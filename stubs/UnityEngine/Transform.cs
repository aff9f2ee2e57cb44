// Stand-in for Unity's Transform and RectTransform: the hierarchy (parent, children, sibling order,
// Find, IsChildOf) and local and world position, rotation and scale. RectTransform has no layout
// engine: anchoredPosition is the local x and y, and the size is sizeDelta (plus the parent's size
// between stretched anchors).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] Transform m_parent;
        [NonSerialized] readonly List<Transform> m_children = new List<Transform>();
        [NonSerialized] Vector3 m_localPosition;
        [NonSerialized] Quaternion m_localRotation = Quaternion.identity;
        [NonSerialized] Vector3 m_localScale = Vector3.one;

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
        public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                var local = Matrix4x4.TRS(m_localPosition, m_localRotation, m_localScale);
                return m_parent != null ? m_parent.localToWorldMatrix * local : local;
            }
        }
        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }
        public Vector3 position
        {
            get { return m_parent != null ? m_parent.localToWorldMatrix.MultiplyPoint3x4(m_localPosition) : m_localPosition; }
            set { m_localPosition = m_parent != null ? m_parent.worldToLocalMatrix.MultiplyPoint3x4(value) : value; }
        }
        public Quaternion rotation
        {
            get { return m_parent != null ? m_parent.rotation * m_localRotation : m_localRotation; }
            set { m_localRotation = m_parent != null ? Quaternion.Inverse(m_parent.rotation) * value : value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        /// <summary>
        /// Multiplies the local scales axis by axis and ignores rotation; Unity derives lossyScale
        /// from the world matrix, so the two differ under a rotated parent with non-uniform scale.
        /// </summary>
        public Vector3 lossyScale { get { return m_parent != null ? Vector3.Scale(m_parent.lossyScale, m_localScale) : m_localScale; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

        public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
        public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }

        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
        public Transform root { get { var t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int index) { return m_children[index]; }
        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                Transform found = null;
                foreach (var c in t.m_children)
                    if (c.name == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }
        public bool IsChildOf(Transform parent)
        {
            for (var t = this; t != null; t = t.m_parent)
                if (t == parent) return true;
            return false;
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var go = gameObject;
            bool was = go.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (was && parent != null && !parent.gameObject.activeInHierarchy) ForEachActive(g => g.SendDeactivating());
            AttachTo(parent);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = parent != null ? parent.lossyScale : Vector3.one;
                m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (!was && go.activeInHierarchy) go.ActivateTree();
        }
        static float Div(float a, float b) { return b != 0f ? a / b : a; }

        public int GetSiblingIndex() { return m_parent != null ? m_parent.m_children.IndexOf(this) : Engine.RootIndex(gameObject); }
        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place in this stub, even though GetSiblingIndex reports a
            // root order; Unity's SetSiblingIndex reorders root objects in the scene as well.
            if (m_parent == null) return;
            var list = m_parent.m_children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        // ---- used by GameObject and the engine loop ----
        internal void AttachTo(Transform parent)
        {
            if (m_parent != null) m_parent.m_children.Remove(this);
            else Engine.RemoveRoot(gameObject);
            m_parent = parent;
            if (parent != null) parent.m_children.Add(this);
            else if (!gameObject.m_destroyed) Engine.AddRoot(gameObject);
        }
        internal void TakeOver(Transform old)
        {
            CopyLocal(old);
            m_parent = old.m_parent;
            if (m_parent != null) m_parent.m_children[m_parent.m_children.IndexOf(old)] = this;
            foreach (var c in old.m_children) { c.m_parent = this; m_children.Add(c); }
            old.m_children.Clear();
            old.m_destroyed = true;
        }
        internal virtual void CopyLocal(Transform other)
        {
            m_localPosition = other.m_localPosition;
            m_localRotation = other.m_localRotation;
            m_localScale = other.m_localScale;
        }
        internal List<Transform> Children() { return new List<Transform>(m_children); }
        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !gameObject.activeInHierarchy) yield break;
            yield return gameObject;
            foreach (var c in Children())
                foreach (var go in c.Tree(includeInactive))
                    yield return go;
        }
        internal List<GameObject> ActiveTree() { return new List<GameObject>(Tree(false)); }
        internal void ForEachActive(Action<GameObject> action) { foreach (var go in ActiveTree()) action(go); }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Rect rect
        {
            get
            {
                var size = sizeDelta;
                var p = parent as RectTransform;
                if (p != null) size += Vector2.Scale(p.rect.size, anchorMax - anchorMin);
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var p = parent as RectTransform;
            float parentSize = p != null ? p.rect.size[(int)axis] * (anchorMax[(int)axis] - anchorMin[(int)axis]) : 0f;
            var s = sizeDelta;
            s[(int)axis] = size - parentSize;
            sizeDelta = s;
        }
        internal override void CopyLocal(Transform other)
        {
            base.CopyLocal(other);
            var r = other as RectTransform;
            if (r == null) return;
            anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; sizeDelta = r.sizeDelta;
        }
    }
}
