/*
 * Draws a texture widget as a polygon made from four corner points in normalized 0–1 space, and
 * keeps a PolygonCollider2D shaped to match. Setting any corner through its property rebuilds the
 * shared vertex list and collider points, then marks the widget changed. OnFill turns that list
 * into geometry by recursively cutting the polygon into quads and triangles. Every primitive is
 * written as four vertices, four UVs and four colors, so each triangle is a quad with a repeated
 * corner.
 */
using System.Collections.Generic;
using UnityEngine;

// 顾名思义 相对于别的项目进行要做兼容 所以将就一下这种接口
[ExecuteInEditMode]
public class CustomWidgetWebTexture : WebTexture
{
    /// <summary>
    /// Found or created in Awake and then rewritten by every UpdateVertex call, so it must be set
    /// before any corner is changed.
    /// </summary>
    PolygonCollider2D  collider;
    /// <summary>
    /// Corner list in drawing order, rebuilt by UpdateVertex and read by OnFill.
    /// </summary>
    private List<Vector2> all_vertexs = new List<Vector2>();
    private bool _usingCustomUVs = false;
    private Vector4 _customUVs = new Vector4();
    [SerializeField]
    public Vector2 m_p1 = new Vector2(0f, 0f);
    [SerializeField]
    public Vector2 m_p2 = new Vector2(0f, 1f);
    [SerializeField]
    public Vector2 m_p3 = new Vector2(1f, 1f);
    [SerializeField]
    public Vector2 m_p4 = new Vector2(1f, 0f);
    /// <summary>
    /// Caps how many times FillPolygon shifts its starting corner while looking for a convex
    /// triple.
    /// </summary>
    private static int MAX_COMPLEX_FACTOR = 10;

    public Vector2 vertex1
    {
        get
        {
            return m_p1;
        }

        set
        {
            // Equal values are ignored, so reassigning a corner does not rebuild the collider or
            // mark the widget changed.
            if (value != m_p1)
            {
                m_p1 = value;
                UpdateVertex();
            }
        }
    }

    public Vector2 vertex2
    {
        get
        {
            return m_p2;
        }

        set
        {
            if (value != m_p2)
            {
                m_p2 = value;
                UpdateVertex();
            }
        }
    }

    public Vector2 vertex3
    {
        get
        {
            return m_p3;
        }

        set
        {
            if (value != m_p3)
            {
                m_p3 = value;
                UpdateVertex();
            }
        }
    }

    public Vector2 vertex4
    {
        get
        {
            return m_p4;
        }

        set
        {
            if (value != m_p4)
            {
                m_p4 = value;
                UpdateVertex();
            }
        }
    }

    void Awake()
    {
        base.Awake();
        // The collider is resolved before UpdateVertex, because UpdateVertex writes
        // collider.points.
        collider = gameObject.GetComponent<PolygonCollider2D>();
        if (collider == null)
        {
            collider = gameObject.AddComponent<PolygonCollider2D>();
        }
        UpdateVertex();
    }

    //判断是否需要增加下一个三角形顶点
    private bool IsReflexAngle(Vector2 p1, Vector2 p2, Vector2 p3)
    {
        //二维向量的叉乘运算,相当于在原向量增加Z轴为0,当叉乘之后,只有Z轴为0
        //向量a1 o 向量a2 = |a1|x|a2|xsin<a1,a2>
        //则 向量a1 o 向量a2 = (X1,Y1,Z1)o(X2,Y2,Z2),(Z1=Z2=0)
        //      =(Y1*Z2-Y2*Z1)*i + (X2*Z1-X1*Z2)*j + (X1*Y2-X2*Y1)*k
        //      = (X1*Y2-X2*Y1)*k = |a1|x|a2|xsin(a1,a2)
        //叉乘判断二维的面积是否大于0,即Z1轴是否大于0,三角形切割只能出现小于等于180的夹角,推演出来的规律
        Vector2 vector1 = p2 - p1;
        Vector2 vector2 = p3 - p2;
        // Z part of the 2D cross product: positive for a counterclockwise turn at p2, zero or
        // negative for collinear or clockwise. Example: (0,0),(0,1),(1,1) gives 0*0 - 1*1 = -1, so
        // false.
        return vector1.x * vector2.y - vector2.x * vector1.y > 0;
    }

    //获取下一个索引
    private int GetNextIndex(BetterList<int> indices, int idx)
    {
        // Wraps past the end of the list, e.g. size 4 and idx 5 reads indices[1].
        if (idx >= indices.size)
            idx = idx % indices.size;
        return indices[idx];
    }
    //通过2个三角形组成正方形
    protected void FillQuard(BetterList<Vector3> verts, BetterList<Vector2> uvs,
        BetterList<Color32> cols, Vector2 point1, Vector2 point2, Vector2 point3, Vector2 point4)
    {
        Vector4 region = drawingDimensions;
        Vector4 texture = drawingUVs;
        // Custom UVs pick a sub-range of the widget's UVs. With drawingUVs (0,0,1,1) and custom
        // (0,0,0.5,1), the texture rect becomes (0,0,0.5,1), so a point with x = 1 samples u =
        // 0.5.
        if (_usingCustomUVs)
            texture = new Vector4(Mathf.Lerp(texture.x, texture.z, _customUVs.x), Mathf.Lerp(texture.y, texture.w, _customUVs.y), Mathf.Lerp(texture.x, texture.z, _customUVs.z), Mathf.Lerp(texture.y, texture.w, _customUVs.w));
        Color32 col = drawingColor;
        //往列表里填充顶点
        Vector3[] points = new Vector3[] { new Vector3(point1.x, point1.y), new Vector3(point2.x, point2.y), new Vector3(point3.x, point3.y), new Vector3(point4.x, point4.y) };
        foreach (Vector3 point in points)
        {
            // Points are fractions of the drawn rectangle, so a point at 0.5 lands halfway between
            // region.x and region.z.
            verts.Add(new Vector3(Mathf.Lerp(region.x, region.z, point.x), Mathf.Lerp(region.y, region.w, point.y)));
            uvs.Add(new Vector2(Mathf.Lerp(texture.x, texture.z, point.x), Mathf.Lerp(texture.y, texture.w, point.y)));
        }
        // One color per added vertex keeps the three lists the same length.
        cols.Add(col);
        cols.Add(col);
        cols.Add(col);
        cols.Add(col);
    }

    void UpdateVertex()
    {
        all_vertexs.Clear();
        all_vertexs.Add(vertex1);
        all_vertexs.Add(vertex2);
        all_vertexs.Add(vertex3);
        all_vertexs.Add(vertex4);
        // Collider points are offset by half a unit before scaling. With width 100 and height 50,
        // corner (1,1) becomes (50,25) and corner (0,0) becomes (-50,-25).
        collider.points = new Vector2[]
        {
            new Vector2(width * (vertex1.x - 0.5f), height * (vertex1.y - 0.5f)),
            new Vector2(width * (vertex2.x - 0.5f), height * (vertex2.y - 0.5f)),
            new Vector2(width * (vertex3.x - 0.5f), height * (vertex3.y - 0.5f)),
            new Vector2(width * (vertex4.x - 0.5f), height * (vertex4.y - 0.5f))
        };
        MarkAsChanged();
    }

    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, BetterList<Vector3> normals = null)
    {
        Texture mainTexture = this.mainTexture;
        if (mainTexture == null) return;
        // mRect is a fraction of the texture. With a 256x128 texture and mRect (0,0,0.5,1), outer
        // is (0,0,128,128) in pixels before border is cut in and both rects are scaled back to
        // 0–1.
        Rect outer = new Rect(mRect.x * mainTexture.width, mRect.y * mainTexture.height, mainTexture.width * mRect.width, mainTexture.height * mRect.height);
        Rect inner = outer;
        Vector4 border = this.border;
        inner.xMin = inner.xMin + border.x;
        inner.yMin = inner.yMin + border.y;
        inner.xMax = inner.xMax - border.z;
        inner.yMax = inner.yMax - border.w;
        var invWidth = 1f / mainTexture.width;
        var invHeight = 1f / mainTexture.height;
        var outerUV = outer;
        outerUV.xMin = outerUV.xMin * invWidth;
        outerUV.xMax = outerUV.xMax * invWidth;
        outerUV.yMin = outerUV.yMin * invHeight;
        outerUV.yMax = outerUV.yMax * invHeight;
        var innerUV = inner;
        innerUV.xMin = innerUV.xMin * invWidth;
        innerUV.xMax = innerUV.xMax * invWidth;
        innerUV.yMin = innerUV.yMin * invHeight;
        innerUV.yMax = innerUV.yMax * invHeight;
        this.mOuterUV = outerUV;
        this.mInnerUV = innerUV;
        // The vertex count before filling tells onPostFill where this widget's vertices begin.
        int offset = verts.size;
        FillPolygon(verts, uvs, cols, all_vertexs);
        if (onPostFill != null)
        {
            onPostFill(this, offset, verts, uvs, cols);
        }
    }
    //自定义UV方法图片切割应用
    public Vector4 CustomUVs
    {
        set
        {
            // Once set, the flag stays true and FillQuard applies these values on every later
            // fill.
            _customUVs = value;
            _usingCustomUVs = true;
        }
    }

    //填充三角形
    protected void FillTriangle(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, Vector2 point1, Vector2 point2, Vector2 point3)
    {
        // Repeating point2 keeps the four-vertex layout while drawing a single triangle.
        FillQuard(verts, uvs, cols, point1, point2, point2, point3);
    }

    //核心方法 根据多边形顶点自适应切割三角形 此方法也能实现 圆 椭圆 多边形 注意==多边形提供的顶点必须是多边形 不然效果不正确
    private void FillPolygon(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, List<Vector2> polygon, BetterList<int> indices = null)
    {
        //当切分到只剩余3个顶点,则切结束
        if (polygon.Count < 3 || (indices != null && indices.size < 3)) return;
        //没有指定顶点键组,根据传过来形状的点,默认设置键值
        if (indices == null)
        {
            // On the first call every corner is used in list order. Recursive calls pass the
            // shrinking list instead.
            indices = new BetterList<int>();
            for (int i = 0; i < polygon.Count; i++)
                indices.Add(i);
        }
        int index = 0,
           startIndex = indices[0],
           nextIndex = indices[1],
           nextNextIndex = indices[2],
           remainIndex = -1;
        int complexCounter = 0;
        //判断是否需要增加下一个三角形
        while (IsReflexAngle(polygon[startIndex], polygon[nextIndex], polygon[nextNextIndex]))
        {
            index++;
            startIndex = GetNextIndex(indices, index);
            nextIndex = GetNextIndex(indices, index + 1);
            nextNextIndex = GetNextIndex(indices, index + 2);
            complexCounter++;
            if (complexCounter > MAX_COMPLEX_FACTOR)
            {
                // After the break, the last triple checked is still used.
                Debug.LogWarning("###PolygonSprite error: this polygon is to complicated for filling");
                break;
            }
        }
        // The fourth corner after startIndex. With three indices left it wraps back to startIndex
        // and goes unused.
        remainIndex = GetNextIndex(indices, index + 3);
        //只剩余3个顶点,结束切割
        if (indices.size == 3)
        {
            FillTriangle(verts, uvs, cols, polygon[startIndex], polygon[nextIndex], polygon[nextNextIndex]);
        }
        else if (!IsReflexAngle(polygon[nextIndex], polygon[nextNextIndex], polygon[remainIndex]))
        {
            //判断需要增加下一个四边形
            FillQuard(verts, uvs, cols, polygon[startIndex], polygon[nextIndex], polygon[nextNextIndex], polygon[remainIndex]);
            //只剩余4个顶点了,则不必切割后面的4边形
            if (indices.size > 4)
            {
                // BetterList.Remove takes a value, not a position. Dropping the two middle corners
                // leaves startIndex and remainIndex next to each other for the next pass.
                indices.Remove(nextIndex);
                indices.Remove(nextNextIndex);
                FillPolygon(verts, uvs, cols, polygon, indices);
            }
        }
        else
        {
            //判断需要增加下一个三角形
            FillTriangle(verts, uvs, cols, polygon[startIndex], polygon[nextIndex], polygon[nextNextIndex]);
            // Dropping the middle corner leaves startIndex and nextNextIndex adjacent. With four
            // indices, the next call gets three and draws the last triangle.
            indices.Remove(nextIndex);
            FillPolygon(verts, uvs, cols, polygon, indices);
        }
    }
}
