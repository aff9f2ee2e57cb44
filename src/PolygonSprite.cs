/*
 * Fills its mesh with a list of polygons, each given as a vertex list and cut into quads and
 * triangles. Changing the list marks the sprite changed, and FillTriangles then walks every
 * polygon through FillPolygon. FillPolygon works on a shrinking list of vertex indices. It finds a
 * corner that IsReflexAngle does not flag, emits a quad or a triangle there, drops the used inner
 * vertices and recurses on the rest.
 */
using UnityEngine;
using System.Collections.Generic;

using System;

[ExecuteInEditMode]
public class PolygonSprite : TriangleSprite
{
    private List<List<Vector2>> _polygons = new List<List<Vector2>>();

    public PolygonSprite()
    {
    }

    public void AddPolygon(List<Vector2> polygon)
    {
        _polygons.Add(polygon);
        this.MarkAsChanged();
    }

    public void Clear()
    {
        _polygons.Clear();
        this.MarkAsChanged();
    }

    public void ClearAndAddPolygon(List<Vector2> polygon)
    {
        _polygons.Clear();
        _polygons.Add(polygon);
        this.MarkAsChanged();
    }

    /// <summary>
    /// Sign of the 2D cross product of edges p1→p2 and p2→p3: positive means a left,
    /// counter-clockwise turn at p2, which is the case treated as reflex.
    /// </summary>
    private bool IsReflexAngle(Vector2 p1, Vector2 p2, Vector2 p3)
    {
        var v1 = p2 - p1;
        var v2 = p3 - p2;

        var pvalue = v1.x * v2.y - v2.x * v1.y;

        return pvalue > 0;
    }

    public override void FillTriangles(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        FillPolygons(verts, uvs, cols);
    }

    private void FillPolygons(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        foreach (var p in _polygons)
        {
            FillPolygon(verts, uvs, cols, p);
        }
    }

    /// <summary>
    /// Wraps a position past the end of indices back to the start, so windows near the end take
    /// vertices from the beginning.
    /// </summary>
    private int GetNextIndex(BetterList<int> indices, int idx)
    {
        if (idx >= indices.size)
        {
            idx = idx % indices.size;
        }
        return indices[idx];
    }

    /// <summary>
    /// Example with a hexagon 0–5 where no turn is flagged: A, B, C, D are 0, 1, 2, 3, so quad
    /// 0-1-2-3 is emitted. Then 1 and 2 are removed and the call repeats on 0, 3, 4, 5, which gives
    /// quad 0-3-4-5 and stops because only four vertices remain.
    /// </summary>
    private void FillPolygon(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, List<Vector2> polygon, BetterList<int> indices = null)
    {
        if (polygon.Count < 3 || (indices != null && indices.size < 3) )
        {
            return;
        }

        if (indices == null)
        {
            indices = new BetterList<int>();
            for (int i = 0; i < polygon.Count; ++i)
            {
                indices.Add(i);
            }
        }

        int index = 0; //A
        int startIndex = indices[0];
        int nextIndex = GetNextIndex(indices, 1); //B
        int nextNextIndex = GetNextIndex(indices, 2); //C

        int remainIndex = -1;


        int complexCounter = 0;
        // The window A, B, C slides along while the turn at B is flagged. After more than
        // MAX_COMPLEX_FACTOR steps it warns and goes on with the window it has.
        while (IsReflexAngle(polygon[startIndex], polygon[nextIndex], polygon[nextNextIndex]))
        {
            index++;
            startIndex = GetNextIndex(indices, index);
            nextIndex = GetNextIndex(indices, index + 1);
            nextNextIndex = GetNextIndex(indices, index + 2);

            complexCounter++;
            if (complexCounter > MAX_COMPLEX_FACTOR)
            {
                UnityEngine.Debug.LogWarning("###PolygonSprite error: this polygon is to complicated for filling");
                break;
            }
        }

        remainIndex = GetNextIndex(indices, index + 3);

        if (indices.size == 3)
        {
            FillTriangle(verts, uvs, cols, polygon[startIndex], polygon[nextIndex], polygon[nextNextIndex]);
        }
        else if(!IsReflexAngle(polygon[nextIndex], polygon[nextNextIndex], polygon[remainIndex]))
        {
            FillQuard(verts, uvs, cols, polygon[startIndex], polygon[nextIndex], polygon[nextNextIndex], polygon[remainIndex]);
            if (indices.size > 4)
            {
                //leave 2 verts for generating a common edge with other polygons
                indices.Remove(nextIndex);
                indices.Remove(nextNextIndex);
                FillPolygon(verts, uvs, cols, polygon, indices);
            }
        }
        else
        {
            FillTriangle(verts, uvs, cols, polygon[startIndex], polygon[nextIndex], polygon[nextNextIndex]);
            indices.Remove(nextIndex);
            FillPolygon(verts, uvs, cols, polygon, indices);
        }


    }
    private static int MAX_COMPLEX_FACTOR = 10;
}
