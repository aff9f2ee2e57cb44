// Stand-in for Unity's UI components, events and event system: only the members the game's scripts
// call. Data holders with the behaviour the code relies on; no layout engine and no input (a host
// "clicks" by invoking a button's onClick).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Runtime listeners are not serialized: a clone starts with none. Persistent calls
    /// (a scene file's target and method) are, and a clone's point at the cloned target.</summary>
    [Serializable]
    public class UnityEvent
    {
        [Serializable]
        class PersistentCall
        {
            public Object target;
            public string method;
        }
        [SerializeField] List<PersistentCall> m_calls = new List<PersistentCall>();
        [NonSerialized] readonly List<UnityAction> m_listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_listeners.Add(call); }
        public void RemoveAllListeners() { m_listeners.Clear(); }
        internal void AddPersistent(Object target, string method) { m_calls.Add(new PersistentCall { target = target, method = method }); }
        public void Invoke()
        {
            foreach (var c in m_calls.ToArray())
                if (c.target != null) c.target.GetType().GetMethod(c.method).Invoke(c.target, null);
            foreach (var l in m_listeners.ToArray()) l();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0>
    {
        [NonSerialized] readonly List<UnityAction<T0>> m_listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { m_listeners.Add(call); }
        public void RemoveAllListeners() { m_listeners.Clear(); }
        public void Invoke(T0 arg0) { foreach (var l in m_listeners.ToArray()) l(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    /// <summary>current is the first enabled event system, as in Unity.</summary>
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_enabled = new List<EventSystem>();
        public static EventSystem current { get { s_enabled.RemoveAll(e => e.m_destroyed); return s_enabled.Count > 0 ? s_enabled[0] : null; } }
        void OnEnable() { s_enabled.Add(this); }
        void OnDisable() { s_enabled.Remove(this); }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public Material material { get; set; }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        [SerializeField] float m_FillAmount = 1f;
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        /// <summary>The button's target graphic: the Image on its own object.</summary>
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
    }

    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
    }

    /// <summary>The normalized position is measured from the content's place in the scroll rect
    /// (no viewport is set), as Unity does; setting it moves the content.</summary>
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        RectTransform view { get { return (RectTransform)transform; } }
        float ContentMinY() { return content.localPosition.y + content.rect.yMin; }
        public float verticalNormalizedPosition
        {
            get
            {
                float viewMin = view.rect.yMin, diff = content.rect.height - view.rect.height;
                if (diff <= 0f) return viewMin > ContentMinY() ? 1f : 0f;
                return (viewMin - ContentMinY()) / diff;
            }
            set
            {
                float diff = content.rect.height - view.rect.height;
                var p = content.localPosition;
                p.y += view.rect.yMin - value * diff - ContentMinY();
                content.localPosition = p;
            }
        }
    }

    public class LayoutElement : UIBehaviour
    {
        public float preferredWidth { get; set; } = -1f;
        public float preferredHeight { get; set; } = -1f;
    }

    public abstract class LayoutGroup : UIBehaviour { }
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
    }
}

namespace UnityEditor.Events
{
    /// <summary>What the editor writes into a scene file for a listener set in the inspector.</summary>
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEngine.Events.UnityEvent unityEvent, UnityEngine.Events.UnityAction call)
        {
            unityEvent.AddPersistent((UnityEngine.Object)call.Target, call.Method.Name);
        }
    }
}
