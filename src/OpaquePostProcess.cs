/*
 * Acts as an opaque-stage image effect on its camera. It builds a material from
 * "Hidden/OpaquePostProcess" and lets callers switch keywords on that material, yet OnRenderImage
 * only copies the source to the destination. OnEnable first checks image-effect, render-texture
 * and shader support, disabling the component on failure, then finds an EngineManager and creates
 * the material.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[ImageEffectAllowedInSceneView]
public class OpaquePostProcess : MonoBehaviour
{

    EngineManager envManager;

    private Material mMaterial;

    private RenderTexture opaquesceneTex;

    /// <summary>
    /// Creates the material at most once; if the shader is missing or unsupported, mMaterial stays
    /// null and UpdataColorGrading does nothing.
    /// </summary>
    public void CreateMaterial()
    {

        if (mMaterial == null)
        {

            Shader shader = Shader.Find("Hidden/OpaquePostProcess");

            if (shader && shader.isSupported)
            {

                mMaterial = new Material(shader);

            }

        }

    }

    private bool IsSupported()
    {

        if (!SystemInfo.supportsImageEffects || !SystemInfo.supportsRenderTextures)
        {

            Debug.LogError("Image effects aren't supported on this device");

            return false;

        }

        Shader shader = Shader.Find("Hidden/OpaquePostProcess");

        if (shader == null || !shader.isSupported)
        {

            Debug.LogError("Missing shader for image effect");

            return false;

        }


        return true;

    }

    /// <summary>
    /// Releases the previous texture before replacing it; the new one has no depth buffer and uses
    /// ARGB32.
    /// </summary>
    private void CreateOpaqueSceneTex(int width, int height)
    {

        if (opaquesceneTex)
        {

            opaquesceneTex.Release();

        }

        opaquesceneTex = new RenderTexture(width, height, 0, RenderTextureFormat.ARGB32);

    }

    void OnEnable()
    {

        if (!IsSupported())        //CheckResources
        {

            enabled = false;          //if not, disable Image Effect

            return;

        }

        envManager = FindObjectOfType<EngineManager>();

        UpdatePostProcess();

    }

    void OnDestroy()
    {

        DeleteMaterial();

    }

    void DeleteMaterial()
    {

        if (mMaterial)
        {

            DestroyImmediate(mMaterial);

            mMaterial = null;

        }

    }

    public void UpdatePostProcess()
    {

        CreateMaterial();

    }

    public void UpdataColorGrading(string keyword, bool enable)
    {

        if (!mMaterial)
        {

            return;

        }

        if (enable)
        {

            mMaterial.EnableKeyword(keyword);

        }

        else
        {

            mMaterial.DisableKeyword(keyword);

        }

    }

    public RenderTexture GetOpaqueSceneTex()
    {

        return opaquesceneTex;

    }

    /// <summary>
    /// ImageEffectOpaque makes this run after opaque geometry and before transparent objects.
    /// </summary>
    [ImageEffectOpaque]
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {

        Graphics.Blit(source, destination);         //Copy Source Texture To Destination

    }

}
