using UnityEngine;

/// <summary>
/// A bubble or label on the house overlay, over the slot m_index. A stacked slot's marker follows
/// the top of the furniture below it.
/// </summary>
public class HouseViewMarker : MonoBehaviour
{
    public int m_index;

    private Vector2 m_basePosition;

    void Awake()
    {
        m_basePosition = (transform as RectTransform).anchoredPosition;
    }

    /// <summary>
    /// Moves the marker by the screen offset from the slot to the furniture top, seen through cam.
    /// </summary>
    public void adjustBasePosition(Vector3 slotPos, Vector3 topPos, Camera cam)
    {
        Vector2 offset = cam.WorldToScreenPoint(topPos) - cam.WorldToScreenPoint(slotPos);
        (transform as RectTransform).anchoredPosition = m_basePosition + offset;
    }

    public void resetBasePosition()
    {
        (transform as RectTransform).anchoredPosition = m_basePosition;
    }
}
