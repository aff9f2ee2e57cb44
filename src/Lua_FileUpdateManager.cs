/*
 * Exposes FileUpdateManager's static methods and fields to Lua through SLua. Each callback reads
 * its arguments from the Lua stack, calls or accesses the matching member, then pushes true as a
 * success flag followed by any result. reg fills the FileUpdateManager type table with the two
 * static methods and twelve getter/setter pairs, then attaches the constructor through the type
 * metatable. Lua can reach these names only after reg has run on the state. Every callback catches
 * exceptions and returns through error.
 */
using SLua;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Preserve stops Unity's build-time code stripping from removing this class, because its callbacks
/// are reached by registration with Lua rather than by C# calls shown here.
/// </summary>
[UnityEngine.Scripting.Preserve]
public class Lua_FileUpdateManager : LuaObject
{
	/// <summary>
	/// MonoPInvokeCallback marks the method as a native Lua callback, which ahead-of-time platforms
	/// need in order to call it from native code.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int constructor(IntPtr l)
	{
		try
		{
			FileUpdateManager o;
			o=new FileUpdateManager();
			// The true pushed first is the success flag, and the new object follows it, so the
			// return value of 2 counts both pushed values.
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e)
		{
			// Any exception thrown while building the object is handed to error, whose return
			// value is passed back to Lua as the count.
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int Init_s(IntPtr l)
	{
		try
		{
			SourceUrlConfig a1;
			// Argument 1 is the config, because a static call has no self on the stack; a value
			// that is not a SourceUrlConfig makes checkType throw, which lands in the catch.
			checkType<SourceUrlConfig>(l,1,out a1);
			FileUpdateManager.Init(a1);
			pushValue(l,true);
			// Init returns nothing, so only the success flag is pushed and the count is 1.
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int CheckFileUpdate_s(IntPtr l)
	{
		try
		{
			// Only the enumerator is passed to Lua; nothing here advances it, so the caller must
			// step it, for example as a coroutine, for any of its work to run.
			System.Collections.IEnumerator ret=FileUpdateManager.CheckFileUpdate();
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int get_enable_update(IntPtr l)
	{
		try
		{
			// Getter pattern for every field below: the flag first, then the current static value,
			// so the count is always 2.
			pushValue(l,true);
			pushValue(l,FileUpdateManager.enable_update);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_enable_update(IntPtr l)
	{
		try
		{
			bool v;
			// For a setter, the new value sits at stack index 2 after the target at index 1; a
			// value of the wrong type throws before the field is touched, so the field keeps its
			// old value.
			checkType(l,2,out v);
			FileUpdateManager.enable_update=v;
			pushValue(l,true);
			// Setters return only the flag, so a Lua assignment receives no value back.
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int get_total_need_download_file(IntPtr l)
	{
		try
		{
			pushValue(l,true);
			pushValue(l,FileUpdateManager.total_need_download_file);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_total_need_download_file(IntPtr l)
	{
		try
		{
			int v;
			checkType(l,2,out v);
			FileUpdateManager.total_need_download_file=v;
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
	static public int get_total_need_download_file_size(IntPtr l)
	{
		try
		{
			pushValue(l,true);
			pushValue(l,FileUpdateManager.total_need_download_file_size);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_total_need_download_file_size(IntPtr l)
	{
		try
		{
			int v;
			checkType(l,2,out v);
			FileUpdateManager.total_need_download_file_size=v;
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
	static public int get_downloaded_file(IntPtr l)
	{
		try
		{
			pushValue(l,true);
			pushValue(l,FileUpdateManager.downloaded_file);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_downloaded_file(IntPtr l)
	{
		try
		{
			int v;
			checkType(l,2,out v);
			FileUpdateManager.downloaded_file=v;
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
	static public int get_downloaded_file_size(IntPtr l)
	{
		try
		{
			pushValue(l,true);
			pushValue(l,FileUpdateManager.downloaded_file_size);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_downloaded_file_size(IntPtr l)
	{
		try
		{
			int v;
			checkType(l,2,out v);
			FileUpdateManager.downloaded_file_size=v;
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
	static public int get_version_string(IntPtr l)
	{
		try
		{
			pushValue(l,true);
			pushValue(l,FileUpdateManager.version_string);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_version_string(IntPtr l)
	{
		try
		{
			string v;
			checkType(l,2,out v);
			FileUpdateManager.version_string=v;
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
	static public int get_updated_version_string(IntPtr l)
	{
		try
		{
			pushValue(l,true);
			pushValue(l,FileUpdateManager.updated_version_string);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_updated_version_string(IntPtr l)
	{
		try
		{
			string v;
			checkType(l,2,out v);
			FileUpdateManager.updated_version_string=v;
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
	static public int get_progress_info(IntPtr l)
	{
		try
		{
			pushValue(l,true);
			pushValue(l,FileUpdateManager.progress_info);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_progress_info(IntPtr l)
	{
		try
		{
			string v;
			checkType(l,2,out v);
			FileUpdateManager.progress_info=v;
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
	static public int get_resource_server_url(IntPtr l)
	{
		try
		{
			pushValue(l,true);
			pushValue(l,FileUpdateManager.resource_server_url);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_resource_server_url(IntPtr l)
	{
		try
		{
			string v;
			checkType(l,2,out v);
			FileUpdateManager.resource_server_url=v;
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
	static public int get_version_file_name(IntPtr l)
	{
		try
		{
			pushValue(l,true);
			pushValue(l,FileUpdateManager.version_file_name);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_version_file_name(IntPtr l)
	{
		try
		{
			string v;
			checkType(l,2,out v);
			FileUpdateManager.version_file_name=v;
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
	static public int get_file_list_name(IntPtr l)
	{
		try
		{
			pushValue(l,true);
			pushValue(l,FileUpdateManager.file_list_name);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_file_list_name(IntPtr l)
	{
		try
		{
			string v;
			checkType(l,2,out v);
			FileUpdateManager.file_list_name=v;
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
	static public int get_file_update_state(IntPtr l)
	{
		try
		{
			pushValue(l,true);
			// The enum is pushed as its underlying int, so Lua sees a number rather than a name.
			pushEnum(l,(int)FileUpdateManager.file_update_state);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_file_update_state(IntPtr l)
	{
		try
		{
			FileUpdateManager.FileUpdateState v;
			// checkEnum turns the Lua number at index 2 back into FileUpdateState before storing
			// it.
			checkEnum<FileUpdateManager.FileUpdateState>(l,2,out v);
			FileUpdateManager.file_update_state=v;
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
		// Pushes the table that Lua code sees as FileUpdateManager, so that each addMember below
		// writes into it.
		getTypeTable(l,"FileUpdateManager");
		// Registered by method name without a string key; the _s suffix marks these two as static
		// functions.
		addMember(l,Init_s);
		addMember(l,CheckFileUpdate_s);
		// The final false registers each pair as a static property, so the accessors work without
		// an instance.
		addMember(l,"enable_update",get_enable_update,set_enable_update,false);
		addMember(l,"total_need_download_file",get_total_need_download_file,set_total_need_download_file,false);
		addMember(l,"total_need_download_file_size",get_total_need_download_file_size,set_total_need_download_file_size,false);
		addMember(l,"downloaded_file",get_downloaded_file,set_downloaded_file,false);
		addMember(l,"downloaded_file_size",get_downloaded_file_size,set_downloaded_file_size,false);
		addMember(l,"version_string",get_version_string,set_version_string,false);
		addMember(l,"updated_version_string",get_updated_version_string,set_updated_version_string,false);
		addMember(l,"progress_info",get_progress_info,set_progress_info,false);
		addMember(l,"resource_server_url",get_resource_server_url,set_resource_server_url,false);
		addMember(l,"version_file_name",get_version_file_name,set_version_file_name,false);
		addMember(l,"file_list_name",get_file_list_name,set_file_list_name,false);
		addMember(l,"file_update_state",get_file_update_state,set_file_update_state,false);
		// Closes the type table and binds constructor, so calling FileUpdateManager from Lua runs
		// constructor and returns a new instance.
		createTypeMetatable(l,constructor, typeof(FileUpdateManager));
	}
}
