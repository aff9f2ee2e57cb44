using UnityEngine;

/// <summary>
/// Heat-haze effect on the EngineManager's distortion camera; the manager hands it its parameters
/// after a quality change.
/// </summary>
[RequireComponent(typeof(Camera))]
public class AirDistortionPostProcess : MonoBehaviour
{
    static public bool enable = false;

    private Material mMaterial;

    void OnEnable()
    {
        Shader shader = Shader.Find("Hidden/AirDistortionPostProcess");
        if (mMaterial == null && shader && shader.isSupported)
        {
            mMaterial = new Material(shader);
        }
        enable = mMaterial != null;
    }

    void OnDisable()
    {
        enable = false;
    }

    void OnDestroy()
    {
        if (mMaterial)
        {
            Destroy(mMaterial);
            mMaterial = null;
        }
    }

    public void RefreshMaterialParamater(EngineManager manager)
    {
        if (!mMaterial)
        {
            return;
        }
        mMaterial.SetTexture("_NoiseTex", manager.airDistortionNoiseTex);
        mMaterial.SetFloat("_Density", manager.airDistortionDensity);
        mMaterial.SetVector("_NoiseParam", new Vector4(manager.airDistortionTileX, manager.airDistortionTileY, manager.airDistortionSpeed, 0));
    }
}
