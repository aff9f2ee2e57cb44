// LuaSvr hosts the bindings; Lua chunks drive the bound classes and the delegate bridges.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using SLua;
using UnityEngine;
using Xunit;

/// <summary>
/// FileUpdateManager's public statics are snapshotted when each test instance is created and
/// written back in Dispose, since the Lua chunks here assign them and later tests would see the
/// values otherwise.
/// </summary>
public class LuaTests : GameTest
{
    static readonly FieldInfo[] statics = typeof(FileUpdateManager).GetFields(BindingFlags.Static | BindingFlags.Public);
    readonly object[] saved = statics.Select(f => f.GetValue(null)).ToArray();
    /// <summary>
    /// Each test gets a new LuaSvr, so globals set by one chunk do not carry over to the next test.
    /// </summary>
    readonly LuaState s = new LuaSvr().luaState;

    public override void Dispose()
    {
        for (int i = 0; i < statics.Length; i++) statics[i].SetValue(null, saved[i]);
        base.Dispose();
    }

    /// <summary>
    /// Pushes the named Lua global, converts it with SLua's checkDelegate into a C# delegate of
    /// type T, then pops the pushed value so the stack height is back where it started.
    /// </summary>
    T Fn<T>(string name) where T : Delegate
    {
        var L = KeraLua.Lua.FromIntPtr(s.L);
        L.GetGlobal(name);
        LuaObject.checkDelegate(s.L, L.GetTop(), out T d);
        L.Pop(1);
        return d;
    }

    [Fact]
    public void EveryBinderListRegistersItsTypesAndObjectsGetTheirNearestMetatable()
    {
        foreach (var reg in BindUnity.GetBindList().Concat(BindCustom.GetBindList()))
        {
            // Each binder's declaring type name loses its first four characters and turns
            // underscores into dots, which gives the Lua global path that binder must have created
            // as a table.
            var name = reg.Method.DeclaringType.Name.Substring(4).Replace('_', '.');
            Assert.Equal("table", s.doString("return type(" + name + ")"));
        }
        var go = new GameObject("F");
        s["f"] = go.AddComponent<FurnitureSize>();
        s["p"] = go.AddComponent<UIPanel>();
        s["t"] = new Texture2D(2, 2);
        // UIPanel's metatable name is expected to be the MonoBehaviour one, the nearest base type
        // that carries a metatable.
        Assert.Equal("FurnitureSize UnityEngine.MonoBehaviour UnityEngine.Texture2D",
            s.doString("return getmetatable(f).__name..' '..getmetatable(p).__name..' '..getmetatable(t).__name"));
    }

    [Fact]
    public void FurnitureSizeIsSetAndResizedFromLua()
    {
        var size = new GameObject("F").AddComponent<FurnitureSize>();
        s["f"] = size;
        // 8.5 = f.size.z 4.5 + original_size.x 4; Resize then sets localScale to size over
        // original_size per axis: 2/4, 1/2, 4.5/1.
        Assert.Equal(8.5, s.doString("f.size = {x=2, y=1, z=4.5} f.original_size = {x=4, y=2, z=1} f:Resize() return f.size.z + f.original_size.x"));
        Assert.Equal(new Vector3(2, 1, 4.5f), size.size);
        Assert.Equal(new Vector3(0.5f, 0.5f, 4.5f), size.transform.localScale);
    }

    [Fact]
    public void AWrongArgumentTypeIsALuaErrorAndChangesNothing()
    {
        var size = new GameObject("F").AddComponent<FurnitureSize>();
        s["f"] = size;
        FileUpdateManager.downloaded_file = 1;
        FileUpdateManager.enable_update = true;
        // select(2, pcall(f)) keeps only the error message; the Lua integer 0 is reported as
        // Int64, and 2.5 as Double.
        Assert.Equal("String given where Vector3 expected|Double given where Int32 expected|Int64 given where Boolean expected", s.doString(@"local e = {}
            for _, f in ipairs{function() f.size = 'big' end, function() FileUpdateManager.downloaded_file = 2.5 end, function() FileUpdateManager.enable_update = 0 end} do
            e[#e + 1] = tostring((select(2, pcall(f)))):match('%w+ given where %w+ expected') or 'no error' end return table.concat(e, '|')"));
        // None of the rejected assignments changed anything.
        Assert.Equal(Vector3.zero, size.size);
        Assert.Equal(1, FileUpdateManager.downloaded_file);
        Assert.True(FileUpdateManager.enable_update);
        UnityEngine.Object.DestroyImmediate(size);
        // On a destroyed component the Lua method call fails with "self expected", which doString
        // raises as a C# Exception.
        Assert.Contains("self expected", Assert.Throws<Exception>(() => s.doString("f:Resize()")).Message);
    }

    [Fact]
    public void ShaderManagerIsMadeInitialisedAndItsFieldsSetFromLua()
    {
        // new() builds an instance separate from the singleton, while Instance() returns the same
        // object in Lua and C#.
        var m = (ShaderManager)s.doString("local m = ShaderManager.new() m:Init() m.grey_color_shader_ = m.text_shader_ return m");
        Assert.NotSame(ShaderManager.Instance(), m);
        Assert.Same(ShaderManager.Instance(), s.doString("return ShaderManager.Instance()"));
        Assert.Equal("Unlit/Transparent Colored", m.transparent_colored_shader_.name);
        Assert.Equal("Unlit/Text", m.text_shader_.name);
        Assert.Same(m.text_shader_, m.grey_color_shader_);
        Assert.Equal("Unlit/Background", m.background_shader_.name);
    }

    [Fact]
    public void ScrollViewTakesBoundsAndCallsLuaOnLateUpdate()
    {
        var view = new GameObject("V").AddComponent<ScrollView>();
        s["v"] = view;
        s["b"] = new Bounds(new Vector3(1, 2, 0), new Vector3(30, 40, 0));
        // The first handler adds 1 on each late update; {'+=', g} adds g next to it and {'-=', g}
        // removes it again, so the three steps give 1 + (1 + 10) + 1 = 13, returned by Lua as a
        // long.
        Assert.Equal(new Bounds(new Vector3(1, 2, 0), new Vector3(30, 40, 0)), s.doString("n = 0 g = function() n = n + 10 end v.onLateUpdate = function() n = n + 1 end v:SetBounds(b) return v.bounds"));
        Engine.Step();
        s.doString("v.onLateUpdate = {'+=', g}");
        Engine.Step();
        s.doString("v.onLateUpdate = {'-=', g}");
        Engine.Step();
        Assert.Equal(13L, s.doString("return n"));
    }

    [Fact]
    public void CustomWidgetCornersAndUVsFromLuaShapeItsFill()
    {
        var w = new GameObject("W").AddComponent<CustomWidgetWebTexture>();
        w.width = 200;
        w.mainTexture = new Texture2D(64, 64);
        var verts = new BetterList<Vector3>();
        var uvs = new BetterList<Vector2>();
        var cols = new BetterList<Color32>();
        s["w"] = w; s["v"] = verts; s["u"] = uvs; s["c"] = cols;
        // After OnFill, each vertexN must equal m_pN, as the string shows pair by pair.
        Assert.Equal("0.5,0=0.5,0 0,0.5=0,0.5 0.5,1=0.5,1 1,0.5=1,0.5 ", s.doString(@"
            w.m_p1 = {x=.5, y=0} w.m_p2 = {x=0, y=.5} w.vertex3 = {x=.5, y=1} w.vertex4 = {x=1, y=.5}
            w.CustomUVs = {x=0, y=0, z=.5, w=.5} w:OnFill(v, u, c, nil)
            local s = '' for i = 1, 4 do local a, b = w['vertex'..i], w['m_p'..i] s = s..('%g,%g=%g,%g '):format(a.x, a.y, b.x, b.y) end return s"));
        // x maps 0..1 onto −100..100 for the 200 width: 0.5 gives 0 and 1 gives 100.
        var corners = new[] { new Vector2(0, -50), new Vector2(-100, 0), new Vector2(0, 50), new Vector2(100, 0) };
        Assert.Equal(corners, w.GetComponent<PolygonCollider2D>().points);
        Assert.Equal(corners.Select(p => (Vector3)p), verts.buffer.Take(verts.size));
        // CustomUVs (0, 0, 0.5, 0.5) scales each normalized corner by half: (0.5, 0) becomes
        // (0.25, 0).
        Assert.Equal(new[] { new Vector2(0.25f, 0), new Vector2(0, 0.25f), new Vector2(0.25f, 0.5f), new Vector2(0.5f, 0.25f) }, uvs.buffer.Take(uvs.size));
        Assert.Equal(Enumerable.Repeat(new Color32(255, 255, 255, 255), 4), cols.buffer.Take(cols.size));
    }

    [Fact]
    public void FileUpdateManagerStaticsAndCheckFromLua()
    {
        s["cfg"] = new SourceUrlConfig { google_play_source_url = "file:///nowhere/" };
        var co = (IEnumerator)s.doString(@"FileUpdateManager.Init(cfg) FileUpdateManager.enable_update = false
            FileUpdateManager.downloaded_file = 3 FileUpdateManager.file_update_state = 2 return FileUpdateManager.CheckFileUpdate()");
        Assert.Equal("file:///nowhere/", FileUpdateManager.resource_server_url);
        Assert.False(FileUpdateManager.enable_update);
        Assert.Equal(3, FileUpdateManager.downloaded_file);
        // Lua's 2 reads back in C# as NeedUpdateFile.
        Assert.Equal(FileUpdateManager.FileUpdateState.NeedUpdateFile, FileUpdateManager.file_update_state);
        // With update disabled, the coroutine is expected to end at its first MoveNext and set the
        // state to 1.
        Assert.False(co.MoveNext());
        Assert.Equal(1L, s.doString("return FileUpdateManager.file_update_state"));
    }

    [Fact]
    public void GridViewHandlersBridgeToLuaAndLeaveTheStack()
    {
        var grid = new GameObject("Grid").AddComponent<GridView>();
        grid.GetComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, 300, 100);
        var b = new GameObject("B");
        s["a"] = new GameObject("A");
        s["b"] = b;
        s.doString("log = '' function count() return 2 end function item(r, c) log = log..r..c return c == 0 and a or b end function update(g, r, c) log = log..'u' end");
        grid.getItemCountHandler = Fn<GridView.GetItemCount>("count");
        grid.getItemHandler = Fn<GridView.GetItem>("item");
        grid.updateItemDataHandler = Fn<GridView.UpdateItemData>("update");
        // The stack height is taken before ReloadData, so any value the bridged handlers leave on
        // the stack shows up as a difference.
        var top = KeraLua.Lua.FromIntPtr(s.L).GetTop();

        grid.ReloadData();

        Assert.Equal(top, KeraLua.Lua.FromIntPtr(s.L).GetTop());
        // For row 0, columns 0 and 1, the item handler runs and then update runs, giving "00u01u".
        Assert.Equal("00u01u", s.doString("return log"));
        Assert.Same(grid.transform, b.transform.parent);
        // The column 1 item is parented to the grid and placed at (−50, 50) inside the 300 by 100
        // clip region.
        Assert.Equal(new Vector3(-50, 50, 0), b.transform.localPosition);
    }
}
