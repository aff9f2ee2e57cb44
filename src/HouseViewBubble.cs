using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A slot's bubble: clicking it selects the slot; its look shows whether the slot is selected, its
/// furniture is loading, or the furniture it stacks on is placed.
/// </summary>
public class HouseViewBubble : HouseViewMarker
{
    public GameObject m_Normal;
    public GameObject m_Selected;
    public GameObject m_Loading;
    public GameObject m_Premise;

    /// <summary>
    /// The furniture types the slot accepts.
    /// </summary>
    public int[] m_type { get; private set; }

    private HouseView m_view;

    public void Init(HouseView view, int missionId)
    {
        m_view = view;
        m_type = TypeIconMeta.Get(missionId).GetSlot(m_index).TypesId;

        Button button = GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => m_view.SelectSlot(m_index));
    }

    public void UpdateImage(bool selected, bool premisePlaced, bool loading)
    {
        m_Loading.SetActive(loading);
        m_Selected.SetActive(selected && !loading);
        m_Normal.SetActive(!selected && !loading);
        m_Premise.SetActive(premisePlaced);
    }
}
