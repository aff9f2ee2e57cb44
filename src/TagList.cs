using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The furniture filter of the house view: the selected slot's types and the class tags chosen
/// (brand, colour, material or pattern ids).
/// </summary>
public class TagList : MonoBehaviour
{
    public HouseView m_view;
    public GameObject m_TagSelector;

    private int[] m_types;
    private List<int> m_classTags = new List<int>();

    public void SetTypes(int[] types)
    {
        m_types = types;
    }

    public void ClearClassTag()
    {
        m_classTags.Clear();
        m_view.UpdateFurnitureList();
    }

    public void AddClassTag(int tag)
    {
        m_classTags.Add(tag);
        m_view.UpdateFurnitureList();
    }

    /// <summary>
    /// The furniture of the slot's types carrying every class tag, by OrderBy: those the player
    /// owns when owned is set, all of them when shop is set.
    /// </summary>
    public IEnumerator<FurnitureMeta> GetFurnitureMeta(bool owned, bool shop)
    {
        return FurnitureMeta.GetAll()
            .Where(meta => m_types != null && System.Array.IndexOf(m_types, meta.FurnitureTypeId) >= 0)
            .Where(meta => m_classTags.All(tag => meta.FurnitureBrandId == tag
                || System.Array.IndexOf(meta.FurnitureColorId, tag) >= 0
                || System.Array.IndexOf(meta.FurnitureMaterialId, tag) >= 0
                || System.Array.IndexOf(meta.FurniturePatternId, tag) >= 0))
            .Where(meta => shop || (owned && m_view.GetFurnitureCount(meta.FurnitureId) > 0))
            .OrderBy(meta => meta.OrderBy)
            .GetEnumerator();
    }
}
