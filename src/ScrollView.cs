using UnityEngine;

/// <summary>
/// Scroll view whose content box is set from outside (GridView lays out items itself), with a
/// LateUpdate hook that Lua code can hang a function on.
/// </summary>
public class ScrollView : UIScrollView
{
    public System.Action onLateUpdate;

    private Bounds m_bounds;

    public void SetBounds(Bounds b)
    {
        m_bounds = b;
    }

    public override Bounds bounds
    {
        get { return m_bounds; }
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();
        if (onLateUpdate != null)
        {
            onLateUpdate();
        }
    }
}
