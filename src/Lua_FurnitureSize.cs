/*
 * Exposes a FurnitureSize component's Resize method and its size and original_size vectors to Lua
 * through SLua, as instance members on a type derived from MonoBehaviour. Each callback resolves
 * the component from the stack, acts on it, and pushes a success flag plus any result.
 */
using SLua;
using System;
using UnityEngine;

[UnityEngine.Scripting.Preserve]
public class Lua_FurnitureSize : LuaObject
{
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int Resize(IntPtr l)
	{
		try
		{
			// checkSelf reads the component from stack index 1; a bad or missing self throws into
			// the catch.
			FurnitureSize self=(FurnitureSize)checkSelf(l);
			self.Resize();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int get_size(IntPtr l)
	{
		try
		{
			FurnitureSize self=(FurnitureSize)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.size);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_size(IntPtr l)
	{
		try
		{
			FurnitureSize self=(FurnitureSize)checkSelf(l);
			UnityEngine.Vector3 v;
			// The new Vector3 comes from index 2, after self at index 1.
			checkType(l,2,out v);
			self.size=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int get_original_size(IntPtr l)
	{
		try
		{
			FurnitureSize self=(FurnitureSize)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.original_size);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_original_size(IntPtr l)
	{
		try
		{
			FurnitureSize self=(FurnitureSize)checkSelf(l);
			UnityEngine.Vector3 v;
			checkType(l,2,out v);
			self.original_size=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[UnityEngine.Scripting.Preserve]
	static public void reg(IntPtr l)
	{
		getTypeTable(l,"FurnitureSize");
		addMember(l,Resize);
		// The true registers the pair as instance properties, reached through a component object
		// rather than through the type table.
		addMember(l,"size",get_size,set_size,true);
		addMember(l,"original_size",get_original_size,set_original_size,true);
		// No constructor is supplied, so Lua cannot create the component directly, and
		// MonoBehaviour is named as the parent type for member lookup.
		createTypeMetatable(l,null, typeof(FurnitureSize),typeof(UnityEngine.MonoBehaviour));
	}
}
