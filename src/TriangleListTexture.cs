/*
 * Draws a fixed yellow fan of four triangles around the local origin, ignoring the widget's size
 * and sprite. OnFill appends sixteen vertices in four groups of four, each group repeating its
 * first corner so the quad collapses into a triangle, with matching UV and color entries.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TriangleListTexture : UITexture {
    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, BetterList<Vector3> normals = null) {
        Vector3 center1 = Vector3.zero;
        Vector3 center2 = new Vector3(-100f, -200f);
        Vector3 center3 = new Vector3(-200f, 200f);
        Vector3 center4 = new Vector3(100, 200);
        Vector3 center5 = new Vector3(200, -200);
        // Each group is origin, origin, then two neighbouring corners; the last group returns to
        // center2 to close the fan.
        verts.Add(center1);
        verts.Add(center1);
        verts.Add(center2);
        verts.Add(center3);
        verts.Add(center1);
        verts.Add(center1);
        verts.Add(center3);
        verts.Add(center4);
        verts.Add(center1);
        verts.Add(center1);
        verts.Add(center4);
        verts.Add(center5);
        verts.Add(center1);
        verts.Add(center1);
        verts.Add(center5);
        verts.Add(center2);

        Vector2 uvCenter = Vector2.zero;
        Vector2 uvNext = new Vector2(1f, 0f);
        // Origin vertices sample UV (0,0) and outer corners (1,0), so only u varies across each
        // triangle.
        uvs.Add(uvCenter);
        uvs.Add(uvCenter);
        uvs.Add(uvNext);
        uvs.Add(uvNext);
        uvs.Add(uvCenter);
        uvs.Add(uvCenter);
        uvs.Add(uvNext);
        uvs.Add(uvNext);
        uvs.Add(uvCenter);
        uvs.Add(uvCenter);
        uvs.Add(uvNext);
        uvs.Add(uvNext);
        uvs.Add(uvCenter);
        uvs.Add(uvCenter);
        uvs.Add(uvNext);
        uvs.Add(uvNext);

        Color32 color = new Color32(255, 255, 0, 255);
        // One color per vertex keeps all three lists at sixteen entries.
        cols.Add(color);
        cols.Add(color);
        cols.Add(color);
        cols.Add(color);
        cols.Add(color);
        cols.Add(color);
        cols.Add(color);
        cols.Add(color);
        cols.Add(color);
        cols.Add(color);
        cols.Add(color);
        cols.Add(color);
        cols.Add(color);
        cols.Add(color);
        cols.Add(color);
        cols.Add(color);
    }
}
