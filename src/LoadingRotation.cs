/*
 * Spins its object about the local Z axis at m_Speed degrees per second.
 */
using UnityEngine;

public class LoadingRotation : MonoBehaviour
{
    public float m_Speed;

    void Update()
    {
        transform.localRotation = transform.localRotation * Quaternion.AngleAxis(Time.deltaTime * m_Speed, Vector3.forward);
    }
}
