/*
 * Holds global render switches and a quality tier, and runs in both edit and play mode. Changing
 * the tier sets shader keywords and quality settings, rebuilds an offscreen scene buffer, and
 * flags a change. Start makes a quarter-screen render texture, attaches it to a child camera and
 * picks the high tier. While an environment is assigned, Update applies any flagged change to the
 * post-process material and the environment, then makes the child camera follow the main camera.
 * FixScreenPos maps screen coordinates into the buffer's size.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EngineManager : MonoBehaviour
{
    public enum QualityLevel
    {
        LowQuality,
        MediumQuality,
        HighQuality,
        PerfectQuality,
    };

    /// <summary>
    /// Static and shared by every instance; RefreshRenderBuffer overwrites both in play mode, and
    /// FixScreenPos reads them.
    /// </summary>
    static public int screenWidth = 1920;
    static public int screenHeight = 1080;
    public bool   globalHDREnable       =   true;
    public bool   globalDepthEnable     =   true;
    public bool   globalSoftEffectEnable=   true;
    public bool   globalShadowEnable    =   true;
    
    public bool   globalAirDistortionEnable = true;

    public EnvironmentObject currentEnv;

    public float airDistortionSpeed = 0;
    public float airDistortionDensity = 8.61f;
    public float airDistortionTileX = 0.5f;
    public float airDistortionTileY = 0.5f;
    public Texture airDistortionNoiseTex;

    private int   airDistortionTexWidth   =   512;
    private int   airDistortionTexHeight  =   256;
    private RenderTexture airDistortionTexture;
    private Camera        airDistortionCam;

    /// <summary>
    /// Per-texel step: density divided by the distortion texture's width (x) and height (y),
    /// recomputed in Start.
    /// </summary>
    private Vector4  airDistortionParamter= new Vector4(1/20.0f,1 / 20.0f,0.0f,0.0f);
    /// <summary>
    /// x and y hold tiling and z holds scroll speed, copied from the public fields in Start.
    /// </summary>
    private Vector4 airDistortionUVParamter = new Vector4(1,1,0,0);

    //优先宽度
    public int perfectResolutionThreshold = 1600;
    /// <summary>
    /// Each threshold is the scene buffer width for one tier; the height follows from the screen
    /// aspect.
    /// </summary>
    public int highResolutionThreshold = 1344;
    public int midResolutionThreshold = 1280;
    public int lowResolutionThreshold = 1024;

    private AirDistortionPostProcess airDistortionPostProcess;

    private RenderTexture   sceneTexture;
    /// <summary>
    /// Starts at LowQuality, the enum's zero value, so Start's call with HighQuality is not skipped
    /// by the early return in SetQualityLevel.
    /// </summary>
    private QualityLevel    qualityLevel;
    /// <summary>
    /// Set by SetQualityLevel and cleared by Update once the change is applied.
    /// </summary>
    private bool            mChanged;


    void Start()
    {
        this.transform.eulerAngles = Vector3.zero;

        // At 1920x1080 this gives 480x270, so paramter.x = 8.61 / 480, about 0.018.
        airDistortionTexWidth = Screen.width / 4;
        airDistortionTexHeight = Screen.height / 4;
        airDistortionParamter.x = airDistortionDensity / (float)airDistortionTexWidth;
        airDistortionParamter.y = airDistortionDensity / (float)airDistortionTexHeight;

        airDistortionUVParamter.x = airDistortionTileX;
        airDistortionUVParamter.y = airDistortionTileY;
        airDistortionUVParamter.z = airDistortionSpeed;

        // Depth is forced on here, whatever the inspector value.
        globalDepthEnable = true;

    //开启气浪
        airDistortionTexture = new RenderTexture(airDistortionTexWidth, airDistortionTexHeight, 24);
     // Must run after the texture exists so the camera gets a non-null target.
     createAirDistortionCam();
        SetQualityLevel(QualityLevel.HighQuality);
    }

    public bool CheckAirDistortionAvail()
    {
        // True only when all four hold, including the static enable on the post-process class.
        if (globalAirDistortionEnable && airDistortionNoiseTex && airDistortionTexture && AirDistortionPostProcess.enable)
        {
            return true;
        }
        return false;
    }

    public void createAirDistortionCam()
    {
        // Takes the first Camera on this object or its children; if none is found, the
        // post-process stays unset and Update skips the camera sync.
        airDistortionCam = transform.GetComponentInChildren<Camera>();
        if (airDistortionCam)
        {
            airDistortionCam.targetTexture = airDistortionTexture;
            airDistortionPostProcess = airDistortionCam.GetComponent<AirDistortionPostProcess>();
        }
    }

    void Update()
    {
        if (!currentEnv) return;

        // Because Update returns early without an environment, a pending change waits until one is
        // assigned.
        if (mChanged)
        {
            if (airDistortionCam && airDistortionPostProcess)
            {
                airDistortionPostProcess.RefreshMaterialParamater(this);
            }

            currentEnv.Init();
            currentEnv.UpdateEnv();
            mChanged = false;
        }
        else
        {
            currentEnv.UpdateEnv();
        }

        // The child camera copies position, rotation and field of view so its texture lines up
        // with the main view.
        if (Camera.main && globalAirDistortionEnable && airDistortionCam)
        {
            airDistortionCam.transform.position = Camera.main.transform.position;
            airDistortionCam.transform.eulerAngles = Camera.main.transform.eulerAngles;
            airDistortionCam.fieldOfView = Camera.main.fieldOfView;
        }
    }

    private void OnDestroy()
    {
        if (sceneTexture)
        {
            sceneTexture.Release();
            sceneTexture = null;
        }
    }

    private void RefreshRenderBuffer()
    {
        // Releases and destroys the previous buffer before the size is recalculated for the new
        // tier.
        if (sceneTexture)
        {
            sceneTexture.Release();
            DestroyImmediate(sceneTexture);
            sceneTexture = null;
        }
        // Outside play mode the buffer is only freed, never recreated, so
        // getAdditionalCamEnable returns false in the editor.
        if (!Application.isPlaying) return;

        if (qualityLevel == QualityLevel.PerfectQuality)
        {
            screenWidth = perfectResolutionThreshold;
        }
        else if (qualityLevel == QualityLevel.HighQuality)
        {
            screenWidth = highResolutionThreshold;
        }
        else if (qualityLevel == QualityLevel.MediumQuality)
        {
            screenWidth = midResolutionThreshold;
        }
        else
        {
            screenWidth = lowResolutionThreshold;
        }

        // Multiplies before dividing in integers: High tier at 1920x1080 gives 1344 * 1080 / 1920
        // = 756.
        screenHeight = screenWidth * Screen.height / Screen.width;

        if (!sceneTexture)
        {
            // A half-float colour format with a 24-bit depth buffer.
            sceneTexture = new RenderTexture(screenWidth, screenHeight, 24, RenderTextureFormat.ARGBHalf);
            if (sceneTexture)
            {
                sceneTexture.filterMode = FilterMode.Bilinear;
            }
        }
    }

    public RenderTexture getSceneRenderTexture()
    {
        return sceneTexture;
    }

    public bool getDepthEnable()
    {
        if (globalDepthEnable)
        {
            return true;
        }
        return false;
    }
    public bool getHDREnable()
    {
        if (globalHDREnable)
        {
            return true;
        }
        return false;
    }

    public bool getAdditionalCamEnable()
    {
        // True only in play mode after a tier change has built the buffer.
        if (sceneTexture == null)
        {
            return false;
        }
        return true;
    }

    public int GetQualityLevel()
    {
        return (int)qualityLevel;
    }

    public void SetQualityLevel(QualityLevel level)
    {
        // Choosing the current tier again does nothing: no buffer rebuild and no change flag.
        if (qualityLevel == level)   return;
        qualityLevel = level;

        // PerfectQuality matches none of these branches, so it keeps the shadow, keyword and
        // quality settings of the previous tier and only changes the buffer width.
        if (level == QualityLevel.LowQuality)
        {

            globalShadowEnable = false;
            Shader.SetGlobalFloat("_MipmapBias", 0.0f);

            // Each ON/OFF pair is switched together so that exactly one keyword of the pair is
            // enabled.
            Shader.DisableKeyword("NORMALMAP_ON");
            Shader.EnableKeyword("NORMALMAP_OFF");

            Shader.DisableKeyword("SOFTBLEND_ON");
            Shader.EnableKeyword("SOFTBLEND_OFF");

            QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;

            QualitySettings.antiAliasing = 0;
        }
        else if (level == QualityLevel.MediumQuality)
        {
            globalShadowEnable = true;
            Shader.SetGlobalFloat("_MipmapBias", 0.0f);
            Shader.EnableKeyword("NORMALMAP_ON");
            Shader.DisableKeyword("NORMALMAP_OFF");

            Shader.DisableKeyword("SOFTBLEND_OFF");
            Shader.EnableKeyword("SOFTBLEND_ON");


            QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
            QualitySettings.antiAliasing = 0;
        }
        else if (level == QualityLevel.HighQuality)
        {
            globalShadowEnable = true;
            // A negative global bias makes shaders that read _MipmapBias sample sharper mips in
            // this tier.
            Shader.SetGlobalFloat("_MipmapBias", -0.65f);
            Shader.EnableKeyword("NORMALMAP_ON");
            Shader.DisableKeyword("NORMALMAP_OFF");

            Shader.DisableKeyword("SOFTBLEND_OFF");
            Shader.EnableKeyword("SOFTBLEND_ON");


            QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
            QualitySettings.antiAliasing = 0;
        }

        // Must run after qualityLevel is assigned, since the buffer width depends on it.
        RefreshRenderBuffer();

        mChanged = true;
    }

    /// <summary>
    /// Scales by buffer size over screen size and sets z to 0: at 1920x1080 on the High tier, (960,
    /// 540) becomes (672, 378).
    /// </summary>
    public static Vector3 FixScreenPos(Vector3 screenPos)
    {
        Vector3 scrPos = Vector3.zero;
        scrPos.x = screenPos.x * screenWidth / Screen.width;
        scrPos.y = screenPos.y * screenHeight / Screen.height;

        return scrPos;
    }
}
