/*
 * Tags a placed furniture object with its slot and id, and adds a box collider sized from its
 * metadata and raised so its base sits at the object's origin.
 */
using UnityEngine;

public class FurnitureObject : MonoBehaviour
{
    public int m_slot { get; set; }
    public int m_id { get; set; }

    public void init(int slot, int id)
    {
        FurnitureMeta meta = FurnitureMeta.Get(id);
        if (meta != null)
        {
            var collider = gameObject.AddComponent<BoxCollider>();
            collider.size = meta.FurnitureSize;
            collider.center = new Vector3(0, meta.FurnitureSize.y * 0.5f, 0);
        }
        m_slot = slot;
        m_id = id;
    }
}
