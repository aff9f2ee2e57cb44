/*
 * Exposes CustomWidgetWebTexture to Lua through SLua. Each static function is called from Lua with
 * the target object at stack slot 1 and any arguments after it. It converts those arguments, reads
 * or writes the C# object, and pushes results. Every function pushes true ahead of its results and
 * returns a count that includes that flag; exceptions are handed to error instead. reg binds the
 * functions to member names in the type table and chains the metatable to WebTexture.
 */
using System;
using SLua;
using UnityEngine;

/// <summary>
/// Preserve keeps the class from being stripped from builds, since it is reached only through reg
/// rather than by direct calls.
/// </summary>
[UnityEngine.Scripting.PreserveAttribute]
public class Lua_CustomWidgetWebTexture : LuaObject
{
	[UnityEngine.Scripting.PreserveAttribute]
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int OnFill(IntPtr l)
	{
		try
		{
			CustomWidgetWebTexture self = (CustomWidgetWebTexture)checkSelf(l);
			BetterList<Vector3> a1;
			checkType<BetterList<Vector3>>(l, 2, out a1);
			BetterList<Vector2> a2;
			checkType<BetterList<Vector2>>(l, 3, out a2);
			BetterList<Color32> a3;
			checkType<BetterList<Color32>>(l, 4, out a3);
			BetterList<Vector3> a4;
			checkType<BetterList<Vector3>>(l, 5, out a4);
			self.OnFill(a1, a2, a3, a4);
			// OnFill returns nothing, so only the status flag is pushed and the count is 1.
			pushValue(l, true);
			return 1;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[UnityEngine.Scripting.PreserveAttribute]
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_m_p1(IntPtr l)
	{
		try
		{
			CustomWidgetWebTexture self = (CustomWidgetWebTexture)checkSelf(l);
			// The flag must be pushed before the value so the Lua side finds the status first and
			// the value second.
			pushValue(l, true);
			pushValue(l, self.m_p1);
			return 2;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[UnityEngine.Scripting.PreserveAttribute]
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_m_p1(IntPtr l)
	{
		CustomWidgetWebTexture self;
		Vector2 v;
		try
		{
			self = (CustomWidgetWebTexture)checkSelf(l);
			// Throws if slot 2 cannot be converted to a Vector2, and the catch then reports it
			// through error with m_p1 left unchanged.
			checkType(l, 2, out v);
			self.m_p1 = v;
			pushValue(l, true);
			return 1;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[UnityEngine.Scripting.PreserveAttribute]
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_m_p2(IntPtr l)
	{
		try
		{
			CustomWidgetWebTexture self = (CustomWidgetWebTexture)checkSelf(l);
			pushValue(l, true);
			pushValue(l, self.m_p2);
			return 2;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[UnityEngine.Scripting.PreserveAttribute]
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_m_p2(IntPtr l)
	{
		CustomWidgetWebTexture self;
		Vector2 v;
		try
		{
			self = (CustomWidgetWebTexture)checkSelf(l);
			checkType(l, 2, out v);
			self.m_p2 = v;
			pushValue(l, true);
			return 1;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[UnityEngine.Scripting.PreserveAttribute]
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_m_p3(IntPtr l)
	{
		try
		{
			CustomWidgetWebTexture self = (CustomWidgetWebTexture)checkSelf(l);
			pushValue(l, true);
			pushValue(l, self.m_p3);
			return 2;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[UnityEngine.Scripting.PreserveAttribute]
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_m_p3(IntPtr l)
	{
		CustomWidgetWebTexture self;
		Vector2 v;
		try
		{
			self = (CustomWidgetWebTexture)checkSelf(l);
			checkType(l, 2, out v);
			self.m_p3 = v;
			pushValue(l, true);
			return 1;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[UnityEngine.Scripting.PreserveAttribute]
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_m_p4(IntPtr l)
	{
		try
		{
			CustomWidgetWebTexture self = (CustomWidgetWebTexture)checkSelf(l);
			pushValue(l, true);
			pushValue(l, self.m_p4);
			return 2;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[UnityEngine.Scripting.PreserveAttribute]
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_m_p4(IntPtr l)
	{
		CustomWidgetWebTexture self;
		Vector2 v;
		try
		{
			self = (CustomWidgetWebTexture)checkSelf(l);
			checkType(l, 2, out v);
			self.m_p4 = v;
			pushValue(l, true);
			return 1;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[UnityEngine.Scripting.PreserveAttribute]
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_vertex1(IntPtr l)
	{
		try
		{
			CustomWidgetWebTexture self = (CustomWidgetWebTexture)checkSelf(l);
			pushValue(l, true);
			pushValue(l, self.vertex1);
			return 2;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[UnityEngine.Scripting.PreserveAttribute]
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_vertex1(IntPtr l)
	{
		CustomWidgetWebTexture self;
		Vector2 v;
		try
		{
			self = (CustomWidgetWebTexture)checkSelf(l);
			checkType(l, 2, out v);
			self.vertex1 = v;
			pushValue(l, true);
			return 1;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[UnityEngine.Scripting.PreserveAttribute]
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_vertex2(IntPtr l)
	{
		try
		{
			CustomWidgetWebTexture self = (CustomWidgetWebTexture)checkSelf(l);
			pushValue(l, true);
			pushValue(l, self.vertex2);
			return 2;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[UnityEngine.Scripting.PreserveAttribute]
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_vertex2(IntPtr l)
	{
		CustomWidgetWebTexture self;
		Vector2 v;
		try
		{
			self = (CustomWidgetWebTexture)checkSelf(l);
			checkType(l, 2, out v);
			self.vertex2 = v;
			pushValue(l, true);
			return 1;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[UnityEngine.Scripting.PreserveAttribute]
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_vertex3(IntPtr l)
	{
		try
		{
			CustomWidgetWebTexture self = (CustomWidgetWebTexture)checkSelf(l);
			pushValue(l, true);
			pushValue(l, self.vertex3);
			return 2;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[UnityEngine.Scripting.PreserveAttribute]
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_vertex3(IntPtr l)
	{
		CustomWidgetWebTexture self;
		Vector2 v;
		try
		{
			self = (CustomWidgetWebTexture)checkSelf(l);
			checkType(l, 2, out v);
			self.vertex3 = v;
			pushValue(l, true);
			return 1;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[UnityEngine.Scripting.PreserveAttribute]
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_vertex4(IntPtr l)
	{
		try
		{
			CustomWidgetWebTexture self = (CustomWidgetWebTexture)checkSelf(l);
			pushValue(l, true);
			pushValue(l, self.vertex4);
			return 2;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[UnityEngine.Scripting.PreserveAttribute]
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_vertex4(IntPtr l)
	{
		CustomWidgetWebTexture self;
		Vector2 v;
		try
		{
			self = (CustomWidgetWebTexture)checkSelf(l);
			checkType(l, 2, out v);
			self.vertex4 = v;
			pushValue(l, true);
			return 1;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[UnityEngine.Scripting.PreserveAttribute]
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_CustomUVs(IntPtr l)
	{
		CustomWidgetWebTexture self;
		Vector4 v;
		try
		{
			self = (CustomWidgetWebTexture)checkSelf(l);
			checkType(l, 2, out v);
			self.CustomUVs = v;
			pushValue(l, true);
			return 1;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[UnityEngine.Scripting.PreserveAttribute]
	static public void reg(IntPtr l)
	{
		getTypeTable(l, "CustomWidgetWebTexture");
		addMember(l, OnFill);
		// The final true registers each name as an instance member, so it is reached through an
		// object and checkSelf finds that object in slot 1.
		addMember(l, "m_p1", get_m_p1, set_m_p1, true);
		addMember(l, "m_p2", get_m_p2, set_m_p2, true);
		addMember(l, "m_p3", get_m_p3, set_m_p3, true);
		addMember(l, "m_p4", get_m_p4, set_m_p4, true);
		addMember(l, "vertex1", get_vertex1, set_vertex1, true);
		addMember(l, "vertex2", get_vertex2, set_vertex2, true);
		addMember(l, "vertex3", get_vertex3, set_vertex3, true);
		addMember(l, "vertex4", get_vertex4, set_vertex4, true);
		// Passing null for the getter makes CustomUVs write-only in Lua.
		addMember(l, "CustomUVs", null, set_CustomUVs, true);
		// The null constructor argument leaves Lua with no way to create instances. The WebTexture
		// parent lets any name not found here resolve through the base type's table.
		createTypeMetatable(l, null, typeof(CustomWidgetWebTexture), typeof(WebTexture));
	}
}
