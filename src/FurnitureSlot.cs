/*
 * Describes a box-shaped placement slot, sized by m_width along local x, m_length along z and
 * m_height up from the origin. Its alignment picks the side or corner of the slot that a smaller
 * item sits against. In the editor, gizmos draw the whole slot plus a half-size inner box pushed
 * toward that side, and GetCenterPos returns the local centre of that inner box. UpdateAlignment,
 * run from the context menu, moves a child FurnitureSize to the chosen side in world space.
 */
using System.Collections.Generic;
using UnityEngine;


public class FurnitureSlot : MonoBehaviour
{
    /// <summary>
    /// Right and Left follow the slot's local x axis, and Front and Back its local z axis; the
    /// compound names combine one of each.
    /// </summary>
    public enum EAlignment
    {
        Center,
        Right,
        RightFront,
        Front,
        LeftFront,
        Left,
        LeftBack,
        Back,
        RightBack,
    }

    public int m_index = 0;
    public float m_width;
    public float m_length;
    public int pre_slot_index;
    public int furniture_type_id;
    public List<int> feature_furniture_id;
    public bool is_optional;
    public int window_wall_index = 0;
    public bool is_check_size = false;
    public EAlignment m_align = EAlignment.Center;
    public float m_height = 2;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// draw(true) runs as well when the slot is selected, overlaying red and yellow boxes on the
    /// green and blue ones.
    /// </summary>
    void OnDrawGizmos()
    {
        draw(false);
    }

    void OnDrawGizmosSelected()
    {
        draw(true);
    }

    [ContextMenu("更新对其方式")]
    public void UpdateAlignment()
    {
        // The search also checks this object itself. When no FurnitureSize is found it returns
        // null and nothing moves.
        var size = gameObject.GetComponentInChildren<FurnitureSize>();
        if (size != null)
        {
            // 计算面积差异
            float wDis = (m_width - size.size.x) * 0.5f * transform.lossyScale.x;
            // Half the difference between slot and item, in world units. For example, a 4-wide
            // slot, a 2-wide item and scale 1 give wDis 1, so Left moves the item 1 unit along
            // -right and its left edge meets the slot's.
            float lDis = (m_length - size.size.z) * 0.5f * transform.lossyScale.z;
            Vector3 offset = Vector3.zero;

            switch (m_align)
            {
                case EAlignment.Center:

                    break;
                case EAlignment.Left:
                    offset += -wDis * transform.right;
                    break;
                case EAlignment.LeftBack:
                    offset += -wDis * transform.right;
                    offset += -lDis * transform.forward;
                    break;
                case EAlignment.LeftFront:
                    offset += -wDis * transform.right;
                    offset += lDis * transform.forward;
                    break;
                case EAlignment.Right:
                    offset += wDis * transform.right;
                    break;
                case EAlignment.RightBack:
                    offset += wDis * transform.right;
                    offset += -lDis * transform.forward;
                    break;
                case EAlignment.RightFront:
                    offset += wDis * transform.right;
                    offset += lDis * transform.forward;
                    break;
                case EAlignment.Front:
                    offset += lDis * transform.forward;
                    break;
                case EAlignment.Back:
                    offset += -lDis * transform.forward;
                    break;
                default:
                    break;
            }

            // The item is placed at the slot's position plus the offset, so any height it had
            // relative to the slot is reset too; Center simply recentres it.
            size.transform.position = transform.position + offset;
        }
    }

    /// <summary>
    /// Returns a local-space point, unscaled and ignoring any FurnitureSize; the quarter offsets
    /// put it at the centre of the inner box that draw shows. For example, width 4, length 2 and
    /// height 2 with RightFront give (1, 0.5, 0.5).
    /// </summary>
    public Vector3 GetCenterPos()
    {
        switch (m_align)
        {
            case EAlignment.Center:
                return new Vector3(0, m_height * 0.25f, 0);
            case EAlignment.Right:
                return new Vector3(m_width * 0.25f, m_height * 0.25f, 0);
            case EAlignment.RightFront:
                return new Vector3(m_width * 0.25f, m_height * 0.25f, m_length * 0.25f);
            case EAlignment.Front:
                return new Vector3(0, m_height * 0.25f, m_length * 0.25f);
            case EAlignment.LeftFront:
                return new Vector3(-m_width * 0.25f, m_height * 0.25f, m_length * 0.25f);
            case EAlignment.Left:
                return new Vector3(-m_width * 0.25f, m_height * 0.25f, 0);
            case EAlignment.LeftBack:
                return new Vector3(-m_width * 0.25f, m_height * 0.25f, -m_length * 0.25f);
            case EAlignment.Back:
                return new Vector3(0, m_height * 0.25f, -m_length * 0.25f);
            case EAlignment.RightBack:
                return new Vector3(m_width * 0.25f, m_height * 0.25f, -m_length * 0.25f);
            // Reached only for values outside the nine named ones.
            default:
                return Vector3.zero;
        }
    }

    private void draw(bool selected)
    {

        Gizmos.color = selected ? Color.red : Color.green;
        // With the local-to-world matrix, the sizes below are in local units and follow the slot's
        // position, rotation and scale.
        Gizmos.matrix = transform.localToWorldMatrix;
        // The outer box is centred at half height, so it rests on the slot origin rather than
        // straddling it.
        Gizmos.DrawWireCube(new Vector3(0, m_height * 0.5f, 0), new Vector3(m_width, m_height, m_length));

        Gizmos.color = selected ? Color.yellow : Color.blue;

        switch (m_align)
        {
            case EAlignment.Center:
                // The inner box is half the slot in every dimension and is shifted by a quarter,
                // so it touches the chosen side or corner and the floor.
                Gizmos.DrawWireCube(new Vector3(0, m_height * 0.25f, 0), new Vector3(m_width * 0.5f, m_height * 0.5f, m_length * 0.5f));
                break;
            case EAlignment.Right:
                Gizmos.DrawWireCube(new Vector3(m_width * 0.25f, m_height * 0.25f, 0), new Vector3(m_width * 0.5f, m_height * 0.5f, m_length * 0.5f));
                break;
            case EAlignment.RightFront:
                Gizmos.DrawWireCube(new Vector3(m_width * 0.25f, m_height * 0.25f, m_length * 0.25f), new Vector3(m_width * 0.5f, m_height * 0.5f, m_length * 0.5f));
                break;
            case EAlignment.Front:
                Gizmos.DrawWireCube(new Vector3(0, m_height * 0.25f, m_length * 0.25f), new Vector3(m_width * 0.5f, m_height * 0.5f, m_length * 0.5f));
                break;
            case EAlignment.LeftFront:
                Gizmos.DrawWireCube(new Vector3(-m_width * 0.25f, m_height * 0.25f, m_length * 0.25f), new Vector3(m_width * 0.5f, m_height * 0.5f, m_length * 0.5f));
                break;
            case EAlignment.Left:
                Gizmos.DrawWireCube(new Vector3(-m_width * 0.25f, m_height * 0.25f, 0), new Vector3(m_width * 0.5f, m_height * 0.5f, m_length * 0.5f));
                break;
            case EAlignment.LeftBack:
                Gizmos.DrawWireCube(new Vector3(-m_width * 0.25f, m_height * 0.25f, -m_length * 0.25f), new Vector3(m_width * 0.5f, m_height * 0.5f, m_length * 0.5f));
                break;
            case EAlignment.Back:
                Gizmos.DrawWireCube(new Vector3(0, m_height * 0.25f, -m_length * 0.25f), new Vector3(m_width * 0.5f, m_height * 0.5f, m_length * 0.5f));
                break;
            case EAlignment.RightBack:
                Gizmos.DrawWireCube(new Vector3(m_width * 0.25f, m_height * 0.25f, -m_length * 0.25f), new Vector3(m_width * 0.5f, m_height * 0.5f, m_length * 0.5f));
                break;
            default:
                break;
        }
    }
}
