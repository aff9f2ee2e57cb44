// Stand-in for NGUI's widgets (the project's modified NGUI: OnFill's normals, ColorMultiply,
// protected mRect/mOuterUV/mInnerUV): UIRect, UIWidget, UIBasicSprite, UITexture, UISprite,
// UIAtlas, UISpriteData, UILabel and NGUIMath, only the members the game's scripts call. The panel
// that would call OnFill is the renderer's part.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    protected virtual void Awake() { }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public delegate void OnPostFillCallback(UIWidget widget, int bufferOffset, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols);

    public OnPostFillCallback onPostFill;
    public Color color = Color.white;
    public int depth;
    // Set whenever the geometry must be rebuilt; the panel would clear it.
    public bool mChanged = true;
    float mColorMultiply = 1f;
    Pivot mPivot = Pivot.Center;
    int mWidth = 100;
    int mHeight = 100;

    public float ColorMultiply
    {
        get { return mColorMultiply; }
        set { mColorMultiply = value; MarkAsChanged(); }
    }

    public Pivot rawPivot
    {
        get { return mPivot; }
        set { mPivot = value; MarkAsChanged(); }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = value; MarkAsChanged(); }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value; MarkAsChanged(); }
    }

    // Local rectangle (left, bottom, right, top) laid around the pivot.
    public Vector4 drawingDimensions
    {
        get
        {
            int p = (int)mPivot;
            float x0 = -(p % 3) * 0.5f * mWidth;
            float y0 = -(1f - p / 3 * 0.5f) * mHeight;
            return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
        }
    }

    public void MarkAsChanged() { mChanged = true; }

    public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, BetterList<Vector3> normals = null) { }
}

public abstract class UIBasicSprite : UIWidget
{
    protected Rect mOuterUV = new Rect(0f, 0f, 1f, 1f);
    protected Rect mInnerUV = new Rect(0f, 0f, 1f, 1f);

    protected Vector4 drawingUVs
    {
        get { return new Vector4(mOuterUV.xMin, mOuterUV.yMin, mOuterUV.xMax, mOuterUV.yMax); }
    }

    // The modified NGUI brightens a pressed widget: rgb times ColorMultiply, alpha kept.
    protected Color32 drawingColor
    {
        get { return new Color(color.r * ColorMultiply, color.g * ColorMultiply, color.b * ColorMultiply, color.a); }
    }
}

public class UITexture : UIBasicSprite
{
    protected Rect mRect = new Rect(0f, 0f, 1f, 1f);
    public Vector4 border;
    Texture mTexture;

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; MarkAsChanged(); }
    }

    public Rect uvRect
    {
        get { return mRect; }
        set { mRect = value; MarkAsChanged(); }
    }
}

public class UISprite : UIBasicSprite
{
    protected UISpriteData mSprite;
    UIAtlas mAtlas;
    string mSpriteName;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; mSprite = null; MarkAsChanged(); }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; mSprite = null; MarkAsChanged(); }
    }

    public Texture mainTexture
    {
        get { return mAtlas != null && mAtlas.spriteMaterial != null ? mAtlas.spriteMaterial.mainTexture : null; }
    }
}

public class UIAtlas : MonoBehaviour
{
    public Material spriteMaterial;
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name)
    {
        return spriteList.Find(s => s.name == name);
    }
}

// A sprite's pixel rectangle in its atlas, y from the top, and its borders.
[System.Serializable]
public class UISpriteData
{
    public string name;
    public int x, y, width, height;
    public int borderLeft, borderRight, borderTop, borderBottom;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public static class NGUIMath
{
    // Pixels (y from the top) to 0..1 texture coordinates (y from the bottom).
    public static Rect ConvertToTexCoords(Rect rect, int width, int height)
    {
        if (width == 0 || height == 0) return rect;
        return new Rect(rect.x / width, 1f - rect.yMax / height, rect.width / width, rect.height / height);
    }
}
