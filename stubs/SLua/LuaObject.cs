// Stand-in for the SLua runtime: only the members the game's bindings call; the Lua work is KeraLua's.
// C# objects go to Lua as userdata holding a GCHandle, with the metatable of their nearest
// registered type; Vector2/3/4 go as tables {x, y, z, w}. The type tables and the wrappers that
// turn a binding's leading false into a Lua error are built by the Lua code in Boot.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using KeraLua;
using UnityEngine;

namespace SLua
{
    public delegate int LuaCSFunction(IntPtr luaState);

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }

    public class LuaObject
    {
        const string Boot = @"
local gc = ...
local reg, S, cur = debug.getregistry(), {}
reg.slua, reg.try = S, debug.traceback
local function check(ok, ...)
    if not ok then error(..., 2) end
    return ...
end
local function wrap(f) return function(...) return check(f(...)) end end
local function find(mt, part, k)
    while mt do
        local v = mt[part][k]
        if v ~= nil then return v end
        mt = mt.parent
    end
end
local function meta(name)
    local mt = {__name = name, __gc = gc, methods = {}, get = {}, set = {}}
    function mt.__index(o, k)
        local g = find(mt, 'get', k)
        if g then return g(o) end
        return find(mt, 'methods', k)
    end
    function mt.__newindex(o, k, v)
        local s = find(mt, 'set', k)
        if not s then error(name .. ' has no settable member ' .. tostring(k), 2) end
        return s(o, v)
    end
    return mt
end
reg['System.Object'] = meta('System.Object')
function S.begin(name) cur = {name = name, mt = meta(name), cls = {}, get = {}, set = {}} end
function S.method(name, f)
    local s = name:match('^(.+)_s$')
    if s then cur.cls[s] = wrap(f) else cur.mt.methods[name] = wrap(f) end
end
function S.prop(name, get, set, inst)
    local t = inst and cur.mt or cur
    t.get[name], t.set[name] = get and wrap(get), set and wrap(set)
end
function S.finish(key, ctor, parent)
    local c, t, last = cur, _G
    c.mt.parent, reg[key], c.cls.new = reg[parent], c.mt, ctor and wrap(ctor)
    setmetatable(c.cls, {
        __index = function(o, k) local g = c.get[k] if g then return g(o) end end,
        __newindex = function(o, k, v) local s = c.set[k] if s then return s(o, v) end rawset(o, k, v) end,
        __call = function(_, ...) return c.cls.new(...) end})
    for p in c.name:gmatch('[^.]+') do
        if last then t[last] = t[last] or {} t = t[last] end
        last = p
    end
    t[last] = c.cls
end";

        static readonly List<LuaCSFunction> fns = new List<LuaCSFunction>();
        static readonly KeraLua.LuaFunction dispatcher = Dispatch;
        static readonly ConditionalWeakTable<Lua, Dictionary<IntPtr, LuaFunction>> funcs = new ConditionalWeakTable<Lua, Dictionary<IntPtr, LuaFunction>>();

        static int Dispatch(IntPtr l)
        {
            try
            {
                return fns[(int)Lua.FromIntPtr(l).ToInteger(Lua.UpValueIndex(1))](l);
            }
            catch (Exception e)
            {
                return error(l, e);
            }
        }

        static int Collect(IntPtr l)
        {
            GCHandle.FromIntPtr(Marshal.ReadIntPtr(Lua.FromIntPtr(l).ToUserData(1))).Free();
            return 0;
        }

        internal static void Init(Lua L)
        {
            L.LoadString(Boot, "slua");
            pushValue(L.Handle, (LuaCSFunction)Collect);
            if (L.PCall(1, 0, 0) != LuaStatus.OK) throw new Exception(L.ToString(-1, false));
        }

        static void Build(IntPtr l, string step, params object[] args)
        {
            Lua L = Lua.FromIntPtr(l);
            L.GetField(LuaRegistry.Index, "slua");
            L.GetField(-1, step);
            L.Remove(-2);
            foreach (object a in args) pushValue(l, a);
            if (L.PCall(args.Length, 0, 0) != LuaStatus.OK) throw new Exception(L.ToString(-1, false));
        }

        static string Registered(Lua L, Type t)
        {
            for (; t != null; t = t.BaseType)
            {
                LuaType found = L.GetField(LuaRegistry.Index, t.FullName);
                L.Pop(1);
                if (found == LuaType.Table) return t.FullName;
            }
            return null;
        }

        public static void getTypeTable(IntPtr l, string name)
        {
            Build(l, "begin", name);
        }

        public static void addMember(IntPtr l, LuaCSFunction func)
        {
            Build(l, "method", func.Method.Name, func);
        }

        public static void addMember(IntPtr l, string name, LuaCSFunction get, LuaCSFunction set, bool instance)
        {
            Build(l, "prop", name, get, set, instance);
        }

        public static void createTypeMetatable(IntPtr l, LuaCSFunction con, Type self, Type parent = null)
        {
            Build(l, "finish", self.FullName, con, Registered(Lua.FromIntPtr(l), parent));
        }

        public static int error(IntPtr l, Exception e)
        {
            Lua L = Lua.FromIntPtr(l);
            L.PushBoolean(false);
            L.PushString(e.Message);
            return 2;
        }

        public static int pushTry(IntPtr l)
        {
            Lua L = Lua.FromIntPtr(l);
            L.GetField(LuaRegistry.Index, "try");
            return L.GetTop();
        }

        public static void pushEnum(IntPtr l, int e)
        {
            Lua.FromIntPtr(l).PushInteger(e);
        }

        public static void pushValue(IntPtr l, object o)
        {
            Lua L = Lua.FromIntPtr(l);
            switch (o)
            {
                case null: L.PushNil(); break;
                case bool b: L.PushBoolean(b); break;
                case string s: L.PushString(s); break;
                case float or double: L.PushNumber(Convert.ToDouble(o)); break;
                case int or char or Enum: L.PushInteger(Convert.ToInt64(o)); break;
                case Vector2 v: PushVector(L, v.x, v.y); break;
                case Vector3 v: PushVector(L, v.x, v.y, v.z); break;
                case Vector4 v: PushVector(L, v.x, v.y, v.z, v.w); break;
                case LuaCSFunction f:
                    int i = fns.IndexOf(f);
                    if (i < 0)
                    {
                        i = fns.Count;
                        fns.Add(f);
                    }
                    L.PushInteger(i);
                    L.PushCClosure(dispatcher, 1);
                    break;
                default:
                    Marshal.WriteIntPtr(L.NewUserData(IntPtr.Size), GCHandle.ToIntPtr(GCHandle.Alloc(o)));
                    L.GetField(LuaRegistry.Index, Registered(L, o.GetType()));
                    L.SetMetaTable(-2);
                    break;
            }
        }

        static void PushVector(Lua L, params float[] c)
        {
            L.CreateTable(0, c.Length);
            for (int i = 0; i < c.Length; i++)
            {
                L.PushNumber(c[i]);
                L.SetField(-2, "xyzw"[i].ToString());
            }
        }

        internal static object checkVar(IntPtr l, int p, Type t)
        {
            Lua L = Lua.FromIntPtr(l);
            p = L.AbsIndex(p);
            LuaType lt = L.Type(p);
            object o = null;
            if (lt == LuaType.Table && (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4)))
            {
                float[] c = new float[4];
                for (int i = 0; i < 4; i++)
                {
                    L.PushString("xyzw"[i].ToString());
                    L.RawGet(p);
                    c[i] = (float)L.ToNumber(-1);
                    L.Pop(1);
                }
                return t == typeof(Vector2) ? new Vector2(c[0], c[1]) : t == typeof(Vector3) ? (object)new Vector3(c[0], c[1], c[2]) : new Vector4(c[0], c[1], c[2], c[3]);
            }
            if (lt == LuaType.Boolean) o = L.ToBoolean(p);
            else if (lt == LuaType.Number) o = L.IsInteger(p) ? (object)L.ToInteger(p) : L.ToNumber(p);
            else if (lt == LuaType.String) o = L.ToString(p, false);
            else if (lt == LuaType.UserData && L.GetMetaField(p, "methods") == LuaType.Table)
            {
                L.Pop(1);
                o = GCHandle.FromIntPtr(Marshal.ReadIntPtr(L.ToUserData(p))).Target;
            }
            else if (lt > LuaType.Nil) throw new Exception(lt + " given where " + t.Name + " expected");
            if (o == null ? !t.IsValueType : t.IsInstanceOfType(o)) return o;
            if (t.IsEnum && o is long) return Enum.ToObject(t, o);
            // As in Lua, only a boolean is a bool, and a number with a fraction is no integer.
            bool whole = !(o is double d) || d == Math.Floor(d) || t == typeof(float) || t == typeof(double) || t == typeof(string);
            if (o is long or double or string && t != typeof(bool) && (t.IsPrimitive || t == typeof(string)) && whole) return Convert.ChangeType(o, t, CultureInfo.InvariantCulture);
            throw new Exception((o == null ? lt.ToString() : o.GetType().Name) + " given where " + t.Name + " expected");
        }

        public static object checkSelf(IntPtr l)
        {
            object o = checkVar(l, 1, typeof(object));
            if (o == null || o is UnityEngine.Object u && u == null) throw new Exception("self expected, got nil or a destroyed object");
            return o;
        }

        public static void checkType<T>(IntPtr l, int p, out T v)
        {
            v = (T)checkVar(l, p, typeof(T));
        }

        public static void checkValueType<T>(IntPtr l, int p, out T v) where T : struct
        {
            checkType(l, p, out v);
        }

        public static void checkEnum<T>(IntPtr l, int p, out T v) where T : struct
        {
            checkType(l, p, out v);
        }

        // A table {"+=", f} or {"-=", f} adds or removes f (op 1 or 2); a function or nil replaces (op 0).
        public static int checkDelegate<T>(IntPtr l, int p, out T v) where T : Delegate
        {
            Lua L = Lua.FromIntPtr(l);
            int op = 0;
            if (L.Type(p) == LuaType.Table)
            {
                L.RawGetInteger(p, 1);
                op = L.ToString(-1, false) == "+=" ? 1 : 2;
                L.Pop(1);
                L.RawGetInteger(p, 2);
                L.Replace(p);
            }
            v = null;
            if (L.IsNil(p)) return op;
            if (!L.IsFunction(p)) throw new Exception(L.Type(p) + " given where a function expected");
            Dictionary<IntPtr, LuaFunction> known = funcs.GetOrCreateValue(L.MainThread);
            if (!known.TryGetValue(L.ToPointer(p), out LuaFunction f))
            {
                L.PushCopy(p);
                known[L.ToPointer(p)] = f = new LuaFunction(L.MainThread, L.Ref(LuaRegistry.Index));
            }
            string bridge = "Lua_" + typeof(T).FullName.Replace('.', '_').Replace('+', '_');
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                MethodInfo m = a.GetType("SLua.LuaDelegation")?.GetMethod(bridge, BindingFlags.Static | BindingFlags.NonPublic);
                if (m != null) v = (T)Delegate.CreateDelegate(typeof(T), f, m);
            }
            if (v == null) throw new Exception("no LuaDelegation." + bridge);
            return op;
        }
    }
}
