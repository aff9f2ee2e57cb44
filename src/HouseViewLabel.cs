using UnityEngine;

/// <summary>
/// A placed item's label over its slot, marked while the slot is selected.
/// </summary>
public class HouseViewLabel : HouseViewMarker
{
    public GameObject m_Selected;

    public void UpdateImage(bool selected)
    {
        m_Selected.SetActive(selected);
    }
}
