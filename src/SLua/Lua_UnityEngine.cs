// The generated bindings that BindUnity lists: each registers its engine type's table and
// metatable, parent = the registered base type. No members are bound: nothing calls them.
using System;
using SLua;

/// <summary>
/// Preserve asks Unity's code stripping to keep this class, and every binding below carries the
/// same attribute.
/// </summary>
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Application : LuaObject {
	static public void reg(IntPtr l) {
		// Each reg first gets the type table under the type's full dotted name, then builds its
		// metatable.
		getTypeTable(l, "UnityEngine.Application");
		// Every binding here passes null as the constructor function. Application is static, so no
		// parent type is given.
		createTypeMetatable(l, null, typeof(UnityEngine.Application));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Object : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Object");
		// This is the root that AssetBundle, GameObject, Component and the asset types below name
		// as parent, so it takes none itself.
		createTypeMetatable(l, null, typeof(UnityEngine.Object));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_AssetBundle : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.AssetBundle");
		// AssetBundle hangs directly off UnityEngine.Object.
		createTypeMetatable(l, null, typeof(UnityEngine.AssetBundle), typeof(UnityEngine.Object));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_AsyncOperation : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.AsyncOperation");
		// No parent type is passed for AsyncOperation.
		createTypeMetatable(l, null, typeof(UnityEngine.AsyncOperation));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_SystemInfo : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.SystemInfo");
		// SystemInfo is static, so there is no parent.
		createTypeMetatable(l, null, typeof(UnityEngine.SystemInfo));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Component : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Component");
		// Component sits directly on Object. Behaviour, Renderer, Transform, MeshFilter and
		// Collider name it as parent further down.
		createTypeMetatable(l, null, typeof(UnityEngine.Component), typeof(UnityEngine.Object));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Behaviour : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Behaviour");
		// Behaviour links Component to Camera, MonoBehaviour, Animation and Animator.
		createTypeMetatable(l, null, typeof(UnityEngine.Behaviour), typeof(UnityEngine.Component));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Camera : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Camera");
		// Camera's chain runs Behaviour, then Component, then Object.
		createTypeMetatable(l, null, typeof(UnityEngine.Camera), typeof(UnityEngine.Behaviour));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Debug : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Debug");
		// Debug is static, so there is no parent.
		createTypeMetatable(l, null, typeof(UnityEngine.Debug));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_GameObject : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.GameObject");
		// GameObject is not a Component, so its parent is Object itself.
		createTypeMetatable(l, null, typeof(UnityEngine.GameObject), typeof(UnityEngine.Object));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Renderer : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Renderer");
		// Renderer is the parent that MeshRenderer names further down.
		createTypeMetatable(l, null, typeof(UnityEngine.Renderer), typeof(UnityEngine.Component));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Screen : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Screen");
		// Screen is static, so there is no parent.
		createTypeMetatable(l, null, typeof(UnityEngine.Screen));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_LayerMask : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.LayerMask");
		// LayerMask is a struct and is registered without a parent.
		createTypeMetatable(l, null, typeof(UnityEngine.LayerMask));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Vector3 : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Vector3");
		// Vector3 is a struct, so there is no parent.
		createTypeMetatable(l, null, typeof(UnityEngine.Vector3));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Quaternion : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Quaternion");
		// Quaternion is a struct, so there is no parent.
		createTypeMetatable(l, null, typeof(UnityEngine.Quaternion));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Mathf : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Mathf");
		// Mathf is registered without a parent.
		createTypeMetatable(l, null, typeof(UnityEngine.Mathf));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_MonoBehaviour : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.MonoBehaviour");
		// MonoBehaviour ends the chain Object, Component, Behaviour.
		createTypeMetatable(l, null, typeof(UnityEngine.MonoBehaviour), typeof(UnityEngine.Behaviour));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_PlayerPrefs : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.PlayerPrefs");
		// No parent type is passed for PlayerPrefs.
		createTypeMetatable(l, null, typeof(UnityEngine.PlayerPrefs));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Resources : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Resources");
		// No parent type is passed for Resources.
		createTypeMetatable(l, null, typeof(UnityEngine.Resources));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Shader : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Shader");
		// Shader hangs off Object like the other asset types.
		createTypeMetatable(l, null, typeof(UnityEngine.Shader), typeof(UnityEngine.Object));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Material : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Material");
		// Material's parent is Object.
		createTypeMetatable(l, null, typeof(UnityEngine.Material), typeof(UnityEngine.Object));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Texture : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Texture");
		// Texture's parent is Object, and it is itself the parent of Texture2D and RenderTexture
		// below.
		createTypeMetatable(l, null, typeof(UnityEngine.Texture), typeof(UnityEngine.Object));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Texture2D : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Texture2D");
		// Texture2D's chain runs Texture, then Object.
		createTypeMetatable(l, null, typeof(UnityEngine.Texture2D), typeof(UnityEngine.Texture));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_RenderTexture : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.RenderTexture");
		// RenderTexture also names Texture, so it shares Texture2D's chain.
		createTypeMetatable(l, null, typeof(UnityEngine.RenderTexture), typeof(UnityEngine.Texture));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Time : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Time");
		// Time is registered without a parent.
		createTypeMetatable(l, null, typeof(UnityEngine.Time));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_SceneManagement_SceneManager : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.SceneManagement.SceneManager");
		// The name keeps the SceneManagement namespace, matching the typeof argument's full name.
		createTypeMetatable(l, null, typeof(UnityEngine.SceneManagement.SceneManager));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Transform : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Transform");
		// Transform names Component as its parent.
		createTypeMetatable(l, null, typeof(UnityEngine.Transform), typeof(UnityEngine.Component));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_PrimitiveType : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.PrimitiveType");
		// PrimitiveType is an enum, so there is no parent.
		createTypeMetatable(l, null, typeof(UnityEngine.PrimitiveType));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_RuntimePlatform : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.RuntimePlatform");
		// RuntimePlatform is an enum, so there is no parent. It is the same enum the platform-name
		// switch reads from Application.platform.
		createTypeMetatable(l, null, typeof(UnityEngine.RuntimePlatform));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Color : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Color");
		// Color is a struct, so there is no parent.
		createTypeMetatable(l, null, typeof(UnityEngine.Color));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Mesh : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Mesh");
		// Mesh is an asset type, with Object as parent.
		createTypeMetatable(l, null, typeof(UnityEngine.Mesh), typeof(UnityEngine.Object));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_MeshFilter : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.MeshFilter");
		// MeshFilter names Component.
		createTypeMetatable(l, null, typeof(UnityEngine.MeshFilter), typeof(UnityEngine.Component));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_TextureWrapMode : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.TextureWrapMode");
		// TextureWrapMode is an enum, so there is no parent.
		createTypeMetatable(l, null, typeof(UnityEngine.TextureWrapMode));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_TextureFormat : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.TextureFormat");
		// TextureFormat is an enum, so there is no parent.
		createTypeMetatable(l, null, typeof(UnityEngine.TextureFormat));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Rendering_ShadowCastingMode : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Rendering.ShadowCastingMode");
		// This enum lives in UnityEngine.Rendering, and both its name and typeof carry that
		// namespace.
		createTypeMetatable(l, null, typeof(UnityEngine.Rendering.ShadowCastingMode));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Rendering_GraphicsDeviceType : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Rendering.GraphicsDeviceType");
		// GraphicsDeviceType is another UnityEngine.Rendering enum with no parent.
		createTypeMetatable(l, null, typeof(UnityEngine.Rendering.GraphicsDeviceType));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_MeshRenderer : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.MeshRenderer");
		// MeshRenderer's chain runs Renderer, then Component, then Object.
		createTypeMetatable(l, null, typeof(UnityEngine.MeshRenderer), typeof(UnityEngine.Renderer));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Ray : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Ray");
		// Ray is a struct, so there is no parent.
		createTypeMetatable(l, null, typeof(UnityEngine.Ray));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Rect : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Rect");
		// Rect is a struct, so there is no parent.
		createTypeMetatable(l, null, typeof(UnityEngine.Rect));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Vector2 : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Vector2");
		// Vector2 is a struct, so there is no parent.
		createTypeMetatable(l, null, typeof(UnityEngine.Vector2));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Vector4 : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Vector4");
		// Vector4 is a struct, so there is no parent.
		createTypeMetatable(l, null, typeof(UnityEngine.Vector4));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_WWW : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.WWW");
		createTypeMetatable(l, null, typeof(UnityEngine.WWW));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Animation : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Animation");
		// Animation names Behaviour, as Camera does.
		createTypeMetatable(l, null, typeof(UnityEngine.Animation), typeof(UnityEngine.Behaviour));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Animator : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Animator");
		// Animator also names Behaviour.
		createTypeMetatable(l, null, typeof(UnityEngine.Animator), typeof(UnityEngine.Behaviour));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_WWWForm : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.WWWForm");
		// No parent type is passed for WWWForm.
		createTypeMetatable(l, null, typeof(UnityEngine.WWWForm));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Physics : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Physics");
		// Physics is registered without a parent.
		createTypeMetatable(l, null, typeof(UnityEngine.Physics));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_Collider : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.Collider");
		// Collider names Component and is itself the parent of the two colliders below.
		createTypeMetatable(l, null, typeof(UnityEngine.Collider), typeof(UnityEngine.Component));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_BoxCollider : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.BoxCollider");
		// BoxCollider's chain runs Collider, then Component, then Object.
		createTypeMetatable(l, null, typeof(UnityEngine.BoxCollider), typeof(UnityEngine.Collider));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_MeshCollider : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.MeshCollider");
		// MeshCollider names Collider, like BoxCollider.
		createTypeMetatable(l, null, typeof(UnityEngine.MeshCollider), typeof(UnityEngine.Collider));
	}
}
[UnityEngine.Scripting.Preserve]
public class Lua_UnityEngine_RaycastHit : LuaObject {
	static public void reg(IntPtr l) {
		getTypeTable(l, "UnityEngine.RaycastHit");
		// RaycastHit is a struct, so there is no parent. It is the last binding in the list.
		createTypeMetatable(l, null, typeof(UnityEngine.RaycastHit));
	}
}
