/*
 * At start, moves this renderer's own material to render queue 2450 and logs the value.
 */
using UnityEngine;

public class ChangeRenderQueue : MonoBehaviour
{
    void Start()
    {
        var render = this.GetComponent<Renderer>();
        if (render != null) {
            render.material.renderQueue = 2450;
            Debug.Log(render.material.renderQueue);
        }
    }
}
