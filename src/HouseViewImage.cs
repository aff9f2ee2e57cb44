using UnityEngine;

/// <summary>
/// On the house view's image: the house's overlay UI that HouseView moves under it.
/// </summary>
public class HouseViewImage : MonoBehaviour
{
    public RectTransform m_HouseUI;
}
