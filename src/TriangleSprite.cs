/*
 * Draws part of an atlas sprite as a triangle whose corners are fractions of the widget rectangle.
 * OnFill finds the sprite, stores its outer and inner UV rectangles, then calls the overridable
 * FillTriangles, which by default emits p1, p2, p3 as a quad with a repeated corner. FillQuard
 * maps each fraction to both a position and a UV, optionally narrowed by CustomUVs.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TriangleSprite : UISprite {
    /// <summary>
    /// Fractions of drawingDimensions: 0 maps to its x or y edge, 1 to its z or w edge.
    /// </summary>
    public Vector2 p1;
    public Vector2 p2;
    public Vector2 p3;
    public Vector2 p4;
    bool _usingCustomUVs = false;
    Vector4 _customUVs = new Vector4();

    public TriangleSprite() {
    }

    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, BetterList<Vector3> normals = null) {
        Texture tex = mainTexture;

        if (tex == null) return;
        // The sprite is looked up once and cached; with no texture or sprite nothing is emitted.
        if (mSprite == null) mSprite = atlas.GetSprite(spriteName);
        if (mSprite == null) return;

        Rect outer = new Rect(mSprite.x, mSprite.y, mSprite.width, mSprite.height);
        Rect inner = new Rect(mSprite.x + mSprite.borderLeft, mSprite.y + mSprite.borderTop,
            mSprite.width - mSprite.borderLeft - mSprite.borderRight,
            mSprite.height - mSprite.borderBottom - mSprite.borderTop);

        outer = NGUIMath.ConvertToTexCoords(outer, tex.width, tex.height);
        inner = NGUIMath.ConvertToTexCoords(inner, tex.width, tex.height);

        // Records where this widget's vertices start so onPostFill can find them.
        int offset = verts.size;
        mOuterUV = outer;
        mInnerUV = inner;

        FillTriangles(verts, uvs, cols);

        if (onPostFill != null) onPostFill(this, offset, verts, uvs, cols);
    }

    public virtual void FillTriangles(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) {
        FillTriangle(verts, uvs, cols, p1, p2, p3);
    }

    public Vector4 CustomUVs {
        // Set-only and never switched off; components are fractions of the drawing UV rect, e.g.
        // (0,0,0.5,1) over u 0.2–0.6 gives u 0.2–0.4.
        set {
            _customUVs = value;
            _usingCustomUVs = true;
        }
    }

    protected void FillQuard(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, Vector2 point1, Vector2 point2, Vector2 point3, Vector2 point4) {
        Vector4 region = drawingDimensions;
        Vector4 texture = drawingUVs;
        if (_usingCustomUVs) texture = new Vector4(Mathf.Lerp(texture.x, texture.z, _customUVs.x), Mathf.Lerp(texture.y, texture.w, _customUVs.y), Mathf.Lerp(texture.x, texture.z, _customUVs.z), Mathf.Lerp(texture.y, texture.w, _customUVs.w));

        Color32 col = drawingColor;

        Vector3[] points = new Vector3[4] {
            new Vector3(point1.x,point1.y),
            new Vector3(point2.x,point2.y),
            new Vector3(point3.x,point3.y),
            new Vector3(point4.x, point4.y)
        };
        foreach (Vector3 point in points) {
            // The same fraction picks position and UV, e.g. (0.5,1) in region (-50,-50,50,50)
            // lands at (0,50).
            verts.Add(new Vector3(Mathf.Lerp(region.x, region.z, point.x), Mathf.Lerp(region.y, region.w, point.y)));
            uvs.Add(new Vector2(Mathf.Lerp(texture.x, texture.z, point.x), Mathf.Lerp(texture.y, texture.w, point.y)));
        }

        cols.Add(col);
        cols.Add(col);
        cols.Add(col);
        cols.Add(col);
    }

    protected void FillTriangle(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, Vector2 point1, Vector2 point2, Vector2 point3) {
        // Repeating point2 collapses the quad into a triangle.
        FillQuard(verts, uvs, cols, point1, point2, point2, point3);
    }
}
