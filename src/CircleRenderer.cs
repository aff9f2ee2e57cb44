/*
 * Draws a flat circle in the XZ plane around a centre with a LineRenderer. Init must be called
 * before SetColor or SetCircle, because it creates the renderer and keeps it hidden until a circle
 * is set.
 */
using UnityEngine;

public class CircleRenderer : MonoBehaviour {
    public LineRenderer line_renderer;

    public CircleRenderer()
    {
    }

    public void Init(Material line_mat)
    {

        line_renderer = gameObject.GetOrAddComponent<LineRenderer>();
        line_renderer.material = line_mat;
        line_renderer.startWidth = 0.05f;
        line_renderer.endWidth = 0.05f;
        line_renderer.enabled = false;
    }

    public void SetColor(Color color)
    {
        line_renderer.startColor = color;
        line_renderer.endColor = color;      
    }

    public void SetCircle(Vector3 center, float radius, int segement_count = 64)
    {
        line_renderer.enabled = true;
        // One extra point repeats the start so the line closes. With 64 segments, i = 64 gives 360
        // degrees, back at (0, 0, radius) from the centre.
        line_renderer.positionCount = segement_count + 1;
        for (int i = 0; i < segement_count + 1; i++) {
            float x = Mathf.Sin(360.0f * i / (float)segement_count * Mathf.Deg2Rad) * radius;
            float z = Mathf.Cos(360.0f * i / (float)segement_count * Mathf.Deg2Rad) * radius;
            line_renderer.SetPosition(i, center + new Vector3(x, 0, z));
        }
    }    
}
