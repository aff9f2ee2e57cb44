/*
 * Exposes ShaderManager to Lua through SLua: a constructor, Init, InitCo, Destroy, a static
 * Instance lookup, and get/set pairs for four shader fields. Each callback reads the instance from
 * stack slot 1 with checkSelf, except the constructor and Instance_s. It then calls or reads the
 * member and pushes true before any result. The int it returns is the number of values pushed: 1
 * for calls without a result and setters, 2 for calls with a result and getters. An exception from
 * any step goes through error instead. reg opens the type table, adds every member, and closes it
 * with a metatable that carries the constructor.
 */
using System.Collections.Generic;
using System;
using SLua;
using UnityEngine;

[UnityEngine.Scripting.Preserve]
public class Lua_ShaderManager : LuaObject
{
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    static public int constructor(IntPtr l)
    {
        try
        {
            // The constructor reads no arguments, so any values passed from Lua are ignored. A
            // fresh ShaderManager is returned to Lua after the status flag.
            ShaderManager o;
            o = new ShaderManager();
            pushValue(l, true);
            pushValue(l, o);
            return 2;
        }
        catch (Exception e)
        {
            // error reports the exception to Lua, and its return value is handed back as the
            // callback's result count.
            return error(l, e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    static public int InitCo(IntPtr l)
    {
        try
        {
            ShaderManager self = (ShaderManager)checkSelf(l);
            // The enumerator is passed to Lua as an object and is not stepped here. Init work
            // inside it runs only when the caller drives it.
            System.Collections.IEnumerator ret = self.InitCo();
            pushValue(l, true);
            pushValue(l, ret);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    static public int Init(IntPtr l)
    {
        try
        {
            ShaderManager self = (ShaderManager)checkSelf(l);
            // Init returns nothing, so only the status flag is pushed and the count is 1; Destroy
            // below follows the same pattern.
            self.Init();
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
    static public int Destroy(IntPtr l)
    {
        try
        {
            ShaderManager self = (ShaderManager)checkSelf(l);
            self.Destroy();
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
    static public int Instance_s(IntPtr l)
    {
        try
        {
            // This member is static, so no instance is read from the stack. The result of
            // ShaderManager.Instance() is pushed as it comes back.
            var ret=ShaderManager.Instance();
            pushValue(l, true);
            pushValue(l, ret);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    static public int get_transparent_colored_shader_(IntPtr l)
    {
        try
        {
            ShaderManager self = (ShaderManager)checkSelf(l);
            pushValue(l, true);
            // Each getter pushes the flag and then the field, returning 2; the other three getters
            // do the same.
            pushValue(l, self.transparent_colored_shader_);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    static public int set_transparent_colored_shader_(IntPtr l)
    {
        try
        {
            ShaderManager self = (ShaderManager)checkSelf(l);
            // Argument 2 must convert to a Shader; if checkType throws, the field is left
            // unchanged and error runs.
            UnityEngine.Shader v; checkType(l, 2, out v);
            self.transparent_colored_shader_ = v;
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
    static public int get_grey_color_shader_(IntPtr l)
    {
        try
        {
            ShaderManager self = (ShaderManager)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.grey_color_shader_);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    static public int set_grey_color_shader_(IntPtr l)
    {
        try
        {
            ShaderManager self = (ShaderManager)checkSelf(l);
            // The setter assigns the value directly, with no check on what it replaces; text and
            // background follow the same pattern.
            UnityEngine.Shader v; checkType(l, 2, out v);
            self.grey_color_shader_ = v;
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
    static public int get_text_shader_(IntPtr l)
    {
        try
        {
            ShaderManager self = (ShaderManager)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.text_shader_);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    static public int set_text_shader_(IntPtr l)
    {
        try
        {
            ShaderManager self = (ShaderManager)checkSelf(l);
            UnityEngine.Shader v; checkType(l, 2, out v);
            self.text_shader_ = v;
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
    static public int get_background_shader_(IntPtr l)
    {
        try
        {
            ShaderManager self = (ShaderManager)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.background_shader_);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    static public int set_background_shader_(IntPtr l)
    {
        try
        {
            ShaderManager self = (ShaderManager)checkSelf(l);
            UnityEngine.Shader v; checkType(l, 2, out v);
            self.background_shader_ = v;
            pushValue(l, true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l, e);
        }
    }
    [UnityEngine.Scripting.Preserve]
    static public void reg(IntPtr l)
    {
        // The type table opened here stays current until createTypeMetatable, so every addMember
        // call must come between the two.
        getTypeTable(l, "ShaderManager");
        // Methods are added by delegate alone, so each is registered under its own method name.
        addMember(l, InitCo);
        addMember(l, Init);
        addMember(l, Destroy);
        addMember(l, Instance_s);
        // Each field gets a getter and a setter, so Lua can both read and assign it; the final
        // true is passed the same way for all four.
        addMember(l, "transparent_colored_shader_", get_transparent_colored_shader_, set_transparent_colored_shader_, true);
        addMember(l, "grey_color_shader_", get_grey_color_shader_, set_grey_color_shader_, true);
        addMember(l, "text_shader_", get_text_shader_, set_text_shader_, true);
        addMember(l, "background_shader_", get_background_shader_, set_background_shader_, true);
        // Unlike ScrollView, a constructor is supplied here, so Lua can create instances, and no
        // parent type is given.
        createTypeMetatable(l, constructor, typeof(ShaderManager));
    }
}
