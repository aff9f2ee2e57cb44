/*
 * Hands SLua the registration functions of five game-side types, each taking the Lua state
 * pointer.
 */
namespace SLua{
    using System;
	[LuaBinder(3)]
	public class BindCustom{
		public static Action<IntPtr>[] GetBindList(){
			Action<IntPtr>[] list= {
				Lua_FurnitureSize.reg,
				Lua_ShaderManager.reg,
				Lua_ScrollView.reg,
				Lua_CustomWidgetWebTexture.reg,
				Lua_FileUpdateManager.reg,
			};
			return list;
		}
	}
}
