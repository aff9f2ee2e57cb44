/*
 * Gathers the reg methods of the Lua_UnityEngine_* classes into one array of Action<IntPtr>
 * delegates, each invoked with a native pointer argument. The class carries the LuaBinder
 * attribute with value 0, and GetBindList is static, so the list can be read without creating a
 * BindUnity instance.
 */
namespace SLua{
    using System;
	[LuaBinder(0)]
	public class BindUnity{
		public BindUnity(){
		}
		public static Action<IntPtr>[] GetBindList(){
			// A new array is built on every call, so a caller that reorders or edits its copy does
			// not affect later calls; entries keep the order written here.
			Action<IntPtr>[] list= {
				Lua_UnityEngine_Application.reg,
				Lua_UnityEngine_Object.reg,
				Lua_UnityEngine_AssetBundle.reg,
				Lua_UnityEngine_AsyncOperation.reg,
				Lua_UnityEngine_SystemInfo.reg,
				Lua_UnityEngine_Component.reg,
				Lua_UnityEngine_Behaviour.reg,
				Lua_UnityEngine_Camera.reg,
				Lua_UnityEngine_Debug.reg,
				Lua_UnityEngine_GameObject.reg,
				Lua_UnityEngine_Renderer.reg,
				Lua_UnityEngine_Screen.reg,
				Lua_UnityEngine_LayerMask.reg,
				Lua_UnityEngine_Vector3.reg,
				Lua_UnityEngine_Quaternion.reg,
				Lua_UnityEngine_Mathf.reg,
				Lua_UnityEngine_MonoBehaviour.reg,
				Lua_UnityEngine_PlayerPrefs.reg,
				Lua_UnityEngine_Resources.reg,
				Lua_UnityEngine_Shader.reg,
				Lua_UnityEngine_Material.reg,
				Lua_UnityEngine_Texture.reg,
				Lua_UnityEngine_Texture2D.reg,
				Lua_UnityEngine_RenderTexture.reg,
				Lua_UnityEngine_Time.reg,
				Lua_UnityEngine_SceneManagement_SceneManager.reg,
				Lua_UnityEngine_Transform.reg,
				Lua_UnityEngine_PrimitiveType.reg,
				Lua_UnityEngine_RuntimePlatform.reg,
				Lua_UnityEngine_Color.reg,
				Lua_UnityEngine_Mesh.reg,
				Lua_UnityEngine_MeshFilter.reg,
				Lua_UnityEngine_TextureWrapMode.reg,
				Lua_UnityEngine_TextureFormat.reg,
				Lua_UnityEngine_Rendering_ShadowCastingMode.reg,
				Lua_UnityEngine_Rendering_GraphicsDeviceType.reg,
				Lua_UnityEngine_MeshRenderer.reg,
				Lua_UnityEngine_Ray.reg,
				Lua_UnityEngine_Rect.reg,
				Lua_UnityEngine_Vector2.reg,
				Lua_UnityEngine_Vector4.reg,
				Lua_UnityEngine_WWW.reg,
				Lua_UnityEngine_Animation.reg,
				Lua_UnityEngine_Animator.reg,
				Lua_UnityEngine_WWWForm.reg,
				Lua_UnityEngine_Physics.reg,
				Lua_UnityEngine_Collider.reg,
				Lua_UnityEngine_BoxCollider.reg,
				Lua_UnityEngine_MeshCollider.reg,
				Lua_UnityEngine_RaycastHit.reg,
			};
			return list;
		}
	}
}
