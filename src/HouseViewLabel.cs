using UnityEngine;

/// <summary>
/// The label over a slot whose placed item still needs purchase, marked while the slot is
/// selected.
/// </summary>
public class HouseViewLabel : HouseViewMarker
{
    public GameObject m_Selected;

    public void UpdateImage(bool selected)
    {
        m_Selected.SetActive(selected);
    }
}
