/*
 * Exposes ScrollView to Lua through SLua. Each static callback takes the instance from stack slot
 * 1 and any argument from slot 2, then acts on the object. On success it pushes true followed by
 * any result and returns the count of pushed values. Any exception is turned into a Lua error. reg
 * must run to build the type table that binds these callbacks to member names.
 */
using System;
using SLua;
using UnityEngine;

[UnityEngine.Scripting.Preserve]
public class Lua_ScrollView : LuaObject
{
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    static public int SetBounds(IntPtr l)
    {
        try
        {
            ScrollView self = (ScrollView)checkSelf(l);
            // The bounds are read from argument 2 as a value type; slot 1 holds the instance.
            Bounds a2; checkValueType(l,2,out a2);
            self.SetBounds(a2);
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    static public int set_onLateUpdate(IntPtr l)
    {
        try
        {
            ScrollView self = (ScrollView)checkSelf(l);
            System.Action v;
            // The returned op selects the action: 0 assigns and replaces all handlers, 1 adds a
            // handler, 2 removes one; any other value leaves the event unchanged.
            int op = checkDelegate(l, 2, out v);
            if (op == 0) self.onLateUpdate = v;
            else if(op == 1) self.onLateUpdate += v;
            else if(op == 2) self.onLateUpdate -= v;
            pushValue(l, true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l, e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    static public int get_bounds(IntPtr l)
    {
        try
        {
            ScrollView self = (ScrollView)checkSelf(l);
            // The status flag comes first and the value second, so this returns 2.
            pushValue(l, true);
            pushValue(l, self.bounds);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    [UnityEngine.Scripting.Preserve]
    static public void reg(IntPtr l)
    {
        getTypeTable(l, "ScrollView");
        addMember(l, SetBounds);
        addMember(l, "onLateUpdate", null, set_onLateUpdate, true);
        addMember(l, "bounds", get_bounds, null, true);
        // The constructor is null, so Lua cannot create a ScrollView directly; UIScrollView is
        // passed as the parent type.
        createTypeMetatable(l, null, typeof(ScrollView), typeof(UIScrollView));
    }
}
