// Stand-in for SLua's LuaDLL: the one Lua API call the game's code makes, forwarded to KeraLua.
using System;
using KeraLua;

namespace LuaInterface
{
    public static class LuaDLL
    {
        public static void lua_settop(IntPtr l, int n)
        {
            Lua.FromIntPtr(l).SetTop(n);
        }
    }
}
