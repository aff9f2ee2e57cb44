// Geometry widgets (OnFill called as the panel would), the grid view, small UI parts.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WidgetTests : GameTest
{
    /// <summary>
    /// Static UI and localization state set by the press and language tests is cleared here, before
    /// the base teardown, so that later tests start from a plain touch state and the English
    /// language.
    /// </summary>
    public override void Dispose()
    {
        UICamera.currentTouch = null;
        Localization.knownLanguages = null;
        Localization.language = "English";
        base.Dispose();
    }

    /// <summary>
    /// Creates a named child object holding the component; passing false to SetParent keeps the new
    /// object's local position, rotation and scale at their defaults under the parent.
    /// </summary>
    static T Add<T>(string name, Transform parent) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The texture size sets how the 100 by 100 sprite "shape" maps to UVs: in a 200 by 100 texture
    /// the sprite spans u 0 to 0.5, while in a 100 by 100 texture it spans the whole texture.
    /// </summary>
    static UIAtlas Atlas(int width, int height)
    {
        var atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
        atlas.spriteMaterial = new Material(Shader.Find("Unlit/Transparent Colored")) { mainTexture = new Texture2D(width, height) };
        atlas.spriteList.Add(new UISpriteData { name = "shape", width = 100, height = 100 });
        return atlas;
    }

    /// <summary>
    /// OnFill is called with empty lists, as a panel would call it, so the returned arrays hold
    /// exactly what this one widget wrote.
    /// </summary>
    static (Vector3[], Vector2[], Color32[]) Fill(UIWidget widget)
    {
        var verts = new BetterList<Vector3>();
        var uvs = new BetterList<Vector2>();
        var cols = new BetterList<Color32>();
        widget.OnFill(verts, uvs, cols);
        return (verts.ToArray(), uvs.ToArray(), cols.ToArray());
    }

    [Fact]
    public void CircleRendererPlacesItsPointsOnTheCircle()
    {
        // The line renderer stays disabled until a circle is set.
        var circle = new GameObject("Circle").AddComponent<CircleRenderer>();
        circle.Init(new Material(Shader.Find("Sprites/Default")));
        Assert.False(circle.line_renderer.enabled);
        // Centre (1, 0, 2), radius 2, four segments: the points lie in the XZ plane, start at +z
        // and turn toward +x, and a fifth point repeats the first to close the loop.
        circle.SetCircle(new Vector3(1, 0, 2), 2, 4);
        Assert.True(circle.line_renderer.enabled);
        var expected = new[] { new Vector3(1, 0, 4), new Vector3(3, 0, 2), new Vector3(1, 0, 0), new Vector3(-1, 0, 2), new Vector3(1, 0, 4) };
        Assert.Equal(5, circle.line_renderer.positionCount);
        // Unity's == on Vector3 allows a small tolerance, so sine and cosine rounding does not
        // fail the check as exact equality would.
        for (int i = 0; i < 5; i++) Assert.True(expected[i] == circle.line_renderer.GetPosition(i), "point " + i);
    }

    [Fact]
    public void TriangleWidgetsFillTheirVerticesUvsAndColours()
    {
        var tri = new GameObject("Triangle").AddComponent<TriangleSprite>();
        tri.atlas = Atlas(200, 100);
        tri.spriteName = "shape";
        // A centred 200 by 100 widget maps the normalised points onto -100..100 and -50..50, so p2
        // (0.5, 1) lands at (0, 50).
        tri.width = 200;
        tri.height = 100;
        tri.color = Color.red;
        tri.p1 = new Vector2(0, 0);
        tri.p2 = new Vector2(0.5f, 1);
        tri.p3 = new Vector2(1, 0);
        var (verts, uvs, cols) = Fill(tri);
        // Four vertices per triangle, with p2 written twice to form a degenerate quad.
        Assert.Equal(new[] { new Vector3(-100, -50), new Vector3(0, 50), new Vector3(0, 50), new Vector3(100, -50) }, verts);
        // U is halved because the sprite covers half the 200-wide texture: p2's u of 0.5 becomes
        // 0.25.
        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(0.25f, 1), new Vector2(0.25f, 1), new Vector2(0.5f, 0) }, uvs);
        Assert.All(cols, c => Assert.Equal(new Color32(255, 0, 0, 255), c));

        (verts, uvs, cols) = Fill(new GameObject("Fan").AddComponent<TriangleListTexture>());
        var rim = new[] { new Vector3(-100, -200), new Vector3(-200, 200), new Vector3(100, 200), new Vector3(200, -200) };
        Assert.Equal(Enumerable.Range(0, 4).SelectMany(i => new[] { Vector3.zero, Vector3.zero, rim[i], rim[(i + 1) % 4] }), verts);
        // The two centre copies of each quad have UV zero and the two rim points have (1, 0).
        Assert.Equal(Enumerable.Range(0, 16).Select(i => i % 4 < 2 ? Vector2.zero : new Vector2(1, 0)), uvs);
        Assert.Equal(Enumerable.Repeat(new Color32(255, 255, 0, 255), 16), cols);
    }

    [Fact]
    public void ConcavePolygonKeepsItsWholeArea()
    {
        var poly = new GameObject("Polygon").AddComponent<PolygonSprite>();
        poly.atlas = Atlas(100, 100);
        poly.spriteName = "shape";
        // With a BottomLeft pivot the widget's 100 by 100 size maps the unit polygon onto 0..100,
        // so vertex / 100 gives the UV over the whole texture.
        poly.rawPivot = UIWidget.Pivot.BottomLeft;
        // An L of area 0.75, clockwise, starting at a reflex corner.
        poly.AddPolygon(new List<Vector2> { new Vector2(0.5f, 1), new Vector2(0.5f, 0.5f), new Vector2(1, 0.5f), new Vector2(1, 0), new Vector2(0, 0), new Vector2(0, 1) });
        var (verts, uvs, cols) = Fill(poly);
        float Area(Vector3 a, Vector3 b, Vector3 c) { return Mathf.Abs((b.x - a.x) * (c.y - a.y) - (c.x - a.x) * (b.y - a.y)) / 2; }
        // Each quad (a, b, c, d) is read as the triangles abc and cda; a degenerate quad adds only
        // its single real triangle.
        float Total(Vector3[] v) { return Enumerable.Range(0, v.Length / 4).Sum(q => Area(v[4 * q], v[4 * q + 1], v[4 * q + 2]) + Area(v[4 * q + 2], v[4 * q + 3], v[4 * q])); }
        // 0.75 of the 100 by 100 widget is 7500.
        Assert.Equal(7500f, Total(verts), 2);
        Assert.All(Enumerable.Range(0, verts.Length), i => Assert.Equal((Vector2)verts[i] / 100, uvs[i]));
        Assert.Equal(verts.Length, cols.Length);

        // The web texture's four corners, clockwise from a reflex one: a dart of area 0.4.
        var web = new GameObject("Web").AddComponent<CustomWidgetWebTexture>();
        web.mainTexture = new Texture2D(100, 100);
        web.rawPivot = UIWidget.Pivot.BottomLeft;
        (web.vertex1, web.vertex2, web.vertex3, web.vertex4) = (new Vector2(1, 0), new Vector2(0.6f, 0.6f), new Vector2(0, 1), new Vector2(1, 1));
        // The shoelace sum over (1,0), (0.6,0.6), (0,1), (1,1) is -0.8, giving an area of 0.4,
        // which is 4000 at this size.
        Assert.Equal(4000f, Total(Fill(web).Item1), 2);
    }

    [Fact]
    public void GridViewLaysOutScrollsAndMovesToAnItem()
    {
        var go = new GameObject("Grid");
        // Awake on an inactive object waits until activation, so the grid only starts after its
        // clip region, spacing and handlers are set.
        go.SetActive(false);
        var grid = go.AddComponent<GridView>();
        var view = go.GetComponent<ScrollView>();
        view.movement = UIScrollView.Movement.Vertical;
        view.panel.baseClipRegion = new Vector4(0, 0, 300, 200);
        grid.horizontalInterval = grid.verticalInterval = 10;
        grid.horizontalOffset = grid.verticalOffset = 5;
        grid.depth = 255;
        // Live cells are keyed by (row, column), and returned cells are pushed onto the pool and
        // reused by later requests.
        var live = new Dictionary<(int, int), GameObject>();
        var pool = new Stack<GameObject>();
        var asked = new List<(int, int)>();
        grid.getItemCountHandler = () => 10;
        grid.getItemHandler = (row, col) =>
        {
            asked.Add((row, col));
            return live[(row, col)] = pool.Count > 0 ? pool.Pop() : new GameObject("Cell");
        };
        grid.returnItemHandler = (item, row, col) => { live.Remove((row, col)); pool.Push(item); };
        grid.updateItemDataHandler = (item, row, col) => item.name = row + "," + col;
        go.SetActive(true);
        grid.ReloadData();

        // Rows of three from the clip's top-left (-150, 100), 110 apart, offset by 5.
        void Shown(params int[] indices)
        {
            // Item index i sits at row i / 3 and column i % 3.
            Assert.Equal(indices.Select(i => (i / 3, i % 3)).OrderBy(k => k), live.Keys.OrderBy(k => k));
            foreach (var item in live)
            {
                Assert.Same(go.transform, item.Value.transform.parent);
                Assert.Equal(item.Key.Item1 + "," + item.Key.Item2, item.Value.name);
                // Column x is -150 + 5 + 110 * col and row y is 100 - 5 - 110 * row.
                Assert.Equal(new Vector3(-145 + 110 * item.Key.Item2, 95 - 110 * item.Key.Item1, 0), item.Value.transform.localPosition);
            }
        }
        Shown(0, 1, 2, 3, 4, 5, 6);
        // Four rows give a height of 5 + 4 * 110 = 445; with the top at the clip's 100, the centre
        // is at 100 - 222.5 = -122.5.
        Assert.Equal(new Bounds(new Vector3(0, -122.5f, 0), new Vector3(300, 445, 0)), view.bounds);
        var drag = grid.Content.GetComponent<UIWidget>();
        // The drag widget takes the content size, the grid's depth and a top-left pivot.
        Assert.Equal((300, 445, 255, UIWidget.Pivot.TopLeft), (drag.width, drag.height, drag.depth, drag.rawPivot));

        // Scrolling hands back two rows and asks for the new cells; a press moves to the drag content.
        UICamera.currentTouch = new UICamera.MouseOrTouch { pressed = live[(0, 0)] };
        asked.Clear();
        // After moving up 230, rows 0 and 1 (six cells) go to the pool; three of them come back
        // for (2,1), (2,2) and (3,0), leaving three, while item 6 stays live.
        view.MoveRelative(new Vector3(0, 230, 0));
        Shown(6, 7, 8, 9);
        Assert.Equal(new[] { (2, 1), (2, 2), (3, 0) }, asked);
        Assert.Equal(3, pool.Count);
        // The pressed object was cell (0,0), which was just handed back, so the press is moved to
        // the drag content and the drag keeps going.
        Assert.Same(grid.Content.gameObject, UICamera.currentTouch.pressed);

        // Row 3 starts 5 + 3 * 110 down.
        grid.MoveToItemPos(9);
        // The offset -335 is 5 + 3 * 110, the top of row 3.
        Assert.Equal(new Vector2(0, -335), view.panel.clipOffset);
        Shown(9);

        // A horizontal grid that already holds its drag content, as a clone does: column 9 ends
        // 5 + 9 * 110 + 100 in.
        var across = new GameObject("Across");
        across.SetActive(false);
        var row = across.AddComponent<GridView>();
        across.GetComponent<ScrollView>().panel.baseClipRegion = new Vector4(0, 0, 300, 200);
        row.horizontalInterval = 10;
        row.horizontalOffset = 5;
        // The drag content child exists before activation, so the grid is expected to reuse it
        // rather than add a second one.
        Add<UIDragScrollView>(GridView.GridListDragContentName, across.transform);
        row.getItemCountHandler = () => 10;
        row.getItemHandler = (r, c) => new GameObject("Cell");
        row.returnItemHandler = (item, r, c) => { };
        row.updateItemDataHandler = (item, r, c) => { };
        across.SetActive(true);
        row.ReloadData();
        // Ten columns: 5 + 10 * 100 + 9 * 10 = 1095.
        Assert.Equal(1095, row.Content.GetComponent<UIWidget>().width);
        row.MoveToItemPos(9);
        // 995 is 5 + 9 * 110, the leading edge of column 9, matching the vertical case.
        Assert.Equal(new Vector2(995, 0), row.GetComponent<ScrollView>().panel.clipOffset);
    }

    [Fact]
    public void ButtonEffectScalesAndBrightensWhilePressed()
    {
        new GameObject("UIRoot").AddComponent<UIRoot>().manualHeight = 720;
        var button = new GameObject("Button");
        // The object stays inactive until the label and particle children exist, so ButtonEffect's
        // Awake finds them.
        button.SetActive(false);
        var sprite = button.AddComponent<UISprite>();
        var label = Add<UILabel>("Label", button.transform);
        var spark = Add<ParticleSystem>("Spark", button.transform).transform;
        button.AddComponent<ButtonEffect>();
        button.SetActive(true);
        // The particles are scaled by 1080 / the root's height.
        Assert.Equal(Vector3.one * 1.5f, spark.localScale);
        Engine.Step();

        button.SendMessage("OnPress", true);
        // After 0.2 s the press has shrunk the button, and its particles, to 0.95 and multiplied
        // the sprite and label colours by 1.3.
        Engine.Step(0.2f);
        Assert.Equal(new Vector3(0.95f, 0.95f, 0.95f), button.transform.localScale);
        Assert.Equal(Vector3.one * 1.5f * 0.95f, spark.localScale);
        Assert.Equal((1.3f, 1.3f), (sprite.ColorMultiply, label.ColorMultiply));

        button.SendMessage("OnPress", false);
        // Release returns the scales and colour multipliers to their rest values.
        Engine.Step(0.2f);
        Assert.Equal(Vector3.one, button.transform.localScale);
        Assert.Equal(Vector3.one * 1.5f, spark.localScale);
        Assert.Equal((1f, 1f), (sprite.ColorMultiply, label.ColorMultiply));
    }

    [Fact]
    public void CoinEffectEndsItsPositionCurvesAtTheTarget()
    {
        var wallet = new GameObject("Wallet").transform;
        wallet.position = new Vector3(5, 6, 7);
        var coin = new GameObject("Coin");
        coin.SetActive(false);
        coin.transform.position = new Vector3(1, 2, 3);
        // A coin scale of 2 halves target offsets when they are written in the coin's local space.
        coin.transform.localScale = Vector3.one * 2;
        new GameObject("Icon").transform.SetParent(coin.transform, false);
        var effect = coin.AddComponent<CoinEffectTargetController>();
        effect.target = wallet;
        // All three curves share these keys; only the last value of the position curves is
        // expected to change.
        const string keys = "[{\"time\":0,\"value\":0},{\"time\":0.5,\"value\":1},{\"time\":1,\"value\":9}]";
        string Curve(string path, string property) => "{\"path\":\"" + path + "\",\"type\":\"UnityEngine.Transform\",\"property_name\":\"" + property + "\",\"all_keyframes\":" + keys + "}";
        // The JSON is read when the coin is activated, and it builds an Animation clip named
        // Coin_ani.
        effect.ani_json = new TextAsset("{\"all_curve\":[" + Curve("Icon", "m_LocalPosition.x") + "," + Curve("", "m_LocalPosition.y") + "," + Curve("Icon", "m_LocalScale.x") + "]}");
        coin.SetActive(true);

        var clip = coin.GetComponent<Animation>().GetClip("Coin_ani");
        float[] Values(string path, string property) => clip.GetCurve(path, typeof(Transform), property).keys.Select(k => k.value).ToArray();
        // The icon's local x of the target ((5 - 1) / 2), the coin's own y, and an untouched scale.
        Assert.Equal(new[] { 0f, 1f, 2f }, Values("Icon", "m_LocalPosition.x"));
        // The coin has no parent, so its own local y is the wallet's world y, 6.
        Assert.Equal(new[] { 0f, 1f, 6f }, Values("", "m_LocalPosition.y"));
        Assert.Equal(new[] { 0f, 1f, 9f }, Values("Icon", "m_LocalScale.x"));
        // Building the clip does not move the icon.
        Assert.Equal(Vector3.zero, coin.transform.Find("Icon").localPosition);
    }

    [Fact]
    public void ProgressRotationAndTimedHiding()
    {
        var bar = new GameObject("Bar");
        bar.SetActive(false);
        var progress = bar.AddComponent<ProgressBar>();
        progress.ProgressImage = new GameObject("Fill", typeof(RectTransform)).AddComponent<Image>();
        progress.ProgressImage.rectTransform.sizeDelta = new Vector2(10, 30);
        progress.MaxLength = 400;
        bar.SetActive(true);
        // The private progress handler is called by reflection with a null sender.
        typeof(ProgressBar).GetMethod("Progress", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(progress, new object[] { null, new LoadingEventArgs { ProgressValue = 0.25f } });
        // 0.25 of MaxLength 400 gives a width of 100, and the height of 30 is kept.
        Assert.Equal(new Vector2(100, 30), progress.ProgressImage.rectTransform.sizeDelta);

        var spinner = new GameObject("Spinner").AddComponent<LoadingRotation>();
        spinner.m_Speed = -90;
        var hint = new GameObject("Hint");
        hint.SetActive(false);
        // The hint deactivates itself m_Time seconds after it is enabled.
        hint.AddComponent<DeactiveByTime>().m_Time = 1;
        hint.SetActive(true);
        Engine.Step(0.6f);
        Assert.True(hint.activeSelf);
        Engine.Step(0.5f);
        Assert.False(hint.activeSelf);
        // -90 degrees per second over 0.6 + 0.5 s gives -99.
        Assert.Equal(Quaternion.Euler(0, 0, -99), spinner.transform.localRotation);
        // Enabling the hint again restarts its timer, so 0.6 s later it is still shown.
        hint.SetActive(true);
        Engine.Step(0.6f);
        Assert.True(hint.activeSelf);
    }

    [Fact]
    public void ConfirmDialogAndLanguageSelection()
    {
        var dialog = new GameObject("ConfirmDialog");
        dialog.SetActive(false);
        var confirm = dialog.AddComponent<StartUpConfirmDialog>();
        confirm.lbl_title = Add<UILabel>("Title", dialog.transform);
        confirm.lbl_tips = Add<UILabel>("Tips", dialog.transform);
        confirm.btn_ok = Add<UISprite>("Ok", dialog.transform).gameObject;
        confirm.btn_cancel = Add<UISprite>("Cancel", dialog.transform).gameObject;
        var calls = new List<string>();
        // Show activates the dialog, sets both labels and hands each button's GameObject to its
        // callback on click.
        confirm.Show("Update", "Download 5 MB?", go => calls.Add("ok " + go.name), go => calls.Add("cancel " + go.name));
        Assert.True(dialog.activeSelf);
        Assert.Equal(("Update", "Download 5 MB?"), (confirm.lbl_title.text, confirm.lbl_tips.text));
        confirm.btn_ok.SendMessage("OnClick");
        confirm.btn_cancel.SendMessage("OnClick");
        // A second Show replaces both callbacks, so the first pair never fires again; the cancel
        // callback here is null and is never clicked.
        confirm.Show("Retry", "No network", go => calls.Add("retry"), null);
        confirm.btn_ok.SendMessage("OnClick");
        Assert.Equal(new[] { "ok Ok", "cancel Cancel", "retry" }, calls);
        confirm.Hide();
        Assert.False(dialog.activeSelf);

        Localization.knownLanguages = new[] { "English", "Deutsch", "Français" };
        Localization.language = "Deutsch";
        var list = new GameObject("Language").AddComponent<LanguageSelection>().GetComponent<UIPopupList>();
        list.items.Add("Old");
        // After a step the popup's items are replaced by the known languages, and the stale "Old"
        // entry is gone.
        Engine.Step();
        Assert.Equal(Localization.knownLanguages, list.items);
        Assert.Equal("Deutsch", list.value);
        // Choosing an item in the popup sets the localization language.
        list.value = "Français";
        Assert.Equal("Français", Localization.language);
    }
}
