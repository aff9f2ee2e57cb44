using UnityEngine;

/// <summary>
/// A furniture model's size: original_size is the model's own, size the one it is shown at.
/// </summary>
public class FurnitureSize : MonoBehaviour
{
    public Vector3 size;
    public Vector3 original_size;

    public void Resize()
    {
        transform.localScale = new Vector3(size.x / original_size.x, size.y / original_size.y, size.z / original_size.z);
    }
}
