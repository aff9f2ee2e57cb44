// Stand-in for SLua's LuaSvr, LuaState, LuaFunction and LuaBinder: the host of the bindings. LuaSvr
// opens a KeraLua state and runs every [LuaBinder] class's GetBindList in order; LuaState lets a
// host set globals and run chunks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using KeraLua;
using UnityEngine;

namespace SLua
{
    [AttributeUsage(AttributeTargets.Class)]
    public class LuaBinderAttribute : Attribute
    {
        public int order;
        public LuaBinderAttribute(int order) { this.order = order; }
    }

    public class LuaFunction
    {
        readonly Lua main;
        readonly int reference;

        internal LuaFunction(Lua main, int reference)
        {
            this.main = main;
            this.reference = reference;
        }

        public IntPtr L { get { return main.Handle; } }

        // Calls the function under the nargs values on top; results stay on the stack. An error is logged.
        public bool pcall(int nargs, int errfunc)
        {
            main.RawGetInteger(LuaRegistry.Index, reference);
            main.Insert(-nargs - 1);
            if (main.PCall(nargs, -1, errfunc) == LuaStatus.OK) return true;
            Debug.LogError(main.ToString(-1, false));
            main.Pop(1);
            return false;
        }
    }

    public class LuaState
    {
        // States stay open: KeraLua's finalizer would close one while C# delegates still call into it.
        static readonly List<Lua> open = new List<Lua>();
        readonly Lua lua = new Lua { Encoding = Encoding.UTF8 };

        public LuaState()
        {
            open.Add(lua);
            LuaObject.Init(lua);
        }

        public IntPtr L { get { return lua.Handle; } }

        public object this[string name]
        {
            set
            {
                LuaObject.pushValue(L, value);
                lua.SetGlobal(name);
            }
        }

        // Runs a chunk and returns its first result; a Lua error becomes an exception.
        public object doString(string chunk)
        {
            int top = lua.GetTop();
            try
            {
                if (lua.LoadString(chunk) != LuaStatus.OK || lua.PCall(0, 1, 0) != LuaStatus.OK) throw new Exception(lua.ToString(-1, false));
                return LuaObject.checkVar(L, -1, typeof(object));
            }
            finally
            {
                lua.SetTop(top);
            }
        }
    }

    public class LuaSvr
    {
        public LuaState luaState = new LuaState();

        // Binders are found in the loaded assemblies that use SLua and in the assemblies they reference.
        public LuaSvr()
        {
            Func<Assembly, bool> usesSLua = a => a.GetReferencedAssemblies().Any(n => n.Name == "SLua");
            IEnumerable<Type> binders =
                from a in AppDomain.CurrentDomain.GetAssemblies().Where(usesSLua).SelectMany(a => a.GetReferencedAssemblies().Select(Assembly.Load).Append(a)).Distinct()
                where usesSLua(a)
                from t in a.GetTypes()
                let b = t.GetCustomAttribute<LuaBinderAttribute>()
                where b != null
                orderby b.order
                select t;
            foreach (Type t in binders)
            {
                foreach (Action<IntPtr> reg in (Action<IntPtr>[])t.GetMethod("GetBindList").Invoke(null, null)) reg(luaState.L);
            }
        }
    }
}
