// Stand-in for NGUI's UIPanel, UIScrollView, UIDragScrollView, UICamera and UIRoot: only the
// members the game's scripts call. A panel clips to baseClipRegion moved by clipOffset; a scroll
// view moves its transform and its panel's clip offset together, so the clipped content stays put
// on screen and the clip region slides over it. No input: a host moves it.
using UnityEngine;

public class UIPanel : UIRect
{
    public delegate void OnClippingMoved(UIPanel panel);

    public OnClippingMoved onClipMove;
    // Centre x, y and width, height in the panel's local space.
    public Vector4 baseClipRegion;
    Vector2 mClipOffset;

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (mClipOffset == value) return;
            mClipOffset = value;
            if (onClipMove != null) onClipMove(this);
        }
    }

    public Vector4 finalClipRegion
    {
        get { return new Vector4(baseClipRegion.x + mClipOffset.x, baseClipRegion.y + mClipOffset.y, baseClipRegion.z, baseClipRegion.w); }
    }

    public Vector2 GetViewSize() { return new Vector2(baseClipRegion.z, baseClipRegion.w); }
}

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted }

    public Movement movement = Movement.Horizontal;
    UIPanel mPanel;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null) mPanel = GetComponent<UIPanel>();
            return mPanel;
        }
    }

    // The box of the widgets under the scroll view, in its local space.
    public virtual Bounds bounds
    {
        get
        {
            var b = new Bounds();
            bool first = true;
            foreach (var w in GetComponentsInChildren<UIWidget>())
            {
                Vector4 d = w.drawingDimensions;
                for (int i = 0; i < 4; i++)
                {
                    var p = transform.InverseTransformPoint(w.transform.TransformPoint(new Vector3(i < 2 ? d.x : d.z, i % 2 == 0 ? d.y : d.w)));
                    if (first) b = new Bounds(p, Vector3.zero); else b.Encapsulate(p);
                    first = false;
                }
            }
            return b;
        }
    }

    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        panel.clipOffset -= new Vector2(relative.x, relative.y);
    }

    // Brings the top-left of the bounds to the top-left of the clip region, along the movement.
    public void ResetPosition()
    {
        Bounds b = bounds;
        if (b.min.x == b.max.x || b.min.y == b.max.y) return;
        Vector4 clip = panel.finalClipRegion;
        float dx = movement == Movement.Vertical ? 0f : b.min.x + clip.z * 0.5f - clip.x;
        float dy = movement == Movement.Horizontal ? 0f : b.max.y - clip.w * 0.5f - clip.y;
        MoveRelative(new Vector3(-dx, -dy));
    }

    // Drag momentum and springs would run here; with no input there is nothing to move.
    protected virtual void LateUpdate() { }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    void Start()
    {
        if (scrollView == null) scrollView = GetComponentInParent<UIScrollView>();
    }
}

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public GameObject pressed;
    }

    // The touch being handled; the host sets it while it feeds an input event.
    public static MouseOrTouch currentTouch;
}

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;

    public int activeHeight { get { return manualHeight; } }
}
