/*
 * Adds screen-space reflections to the attached camera by re-rendering the scene with a hidden
 * helper camera whose field of view is wider than the main camera's. Each frame, OnRenderImage
 * calls RenderCandelaSSRR. It renders custom depth, normals and color into offscreen textures,
 * then ray-marches reflections with the SSR material. The result goes through a luma compensation
 * pass, a Toksvig pass and two separable blur passes. The final blit composes everything onto the
 * screen image. OnEnable must run before rendering because it creates the helper camera and the
 * materials, and OnDisable destroys them along with every render texture.
 */
using UnityEngine;
using UnityEngine.Rendering;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("Image Effects/CandelaSSRRV3")]
public class CandelaSSRRV3 : MonoBehaviour
{
    //size of the offscreen render target - height. Width is calculated propotionally.
    [Header("QUALITY SETTINGS"), Space]
    public int qualitySize = 1024;
    [Space, Range(1, 300)] public int GlobalStepCount = 80;
    [Range(0.01f, 64.0f)] public float GlobalStepSize = 5.0f;
    [Space] public float Bias = 0.15f;
    [Header("FADE AND OFFSCREEN RENDER SETTINGS"), Space] public float DistanceFade = 40.0f;
    [Tooltip("Off-Screen Render Camera FOV Set This Higher Than Current Camera FOV")] public float OffScreenFOV = 110.0f;
    [Tooltip("Cut Off Reflection Computation That  Is Off-Screen"), Range(0.0f, 0.5f)] public float OffScreenCutoff = 0.28f;
    [Space, Range(0.0f, 1.0f)] public float ToksvigPower = 0.064f;
    [Range(0.0f, 1.0f)] public float ContactBlurPower;
    //shader 
    private Shader CustomDepth_SHADER;
    private Shader CustomNormal_SHADER;

    private Camera RTcustom_CAMERA;

    private Material SSRR_MATERIAL;
    private Material LUMACOMP_MAT;
    private Material TOKSVIG_MAT;
    private Material mat_gaussblur;
    private Material POST_COMPOSE_MATERIAL;

    private RenderTexture reflectionTexture;
    private RenderTexture camrt_depth;
    private RenderTexture camrt_normal;
    private RenderTexture camrt_color;
    private RenderTexture togRT;
    private RenderTexture afterLumaCompRT;
    private RenderTexture blurRT;

    /// <summary>
    /// Destroys a material if one is present; the Unity bool check skips null or already destroyed
    /// objects.
    /// </summary>
    private static void DestroyMaterial(Material mat)
    {
        if (mat)
        { 
            DestroyImmediate(mat);
            mat = null;
        }
    }

    /// <summary>
    /// These shaders are looked up once and used as replacement shaders for the depth and normal
    /// passes.
    /// </summary>
    void Awake()
    {
        CustomDepth_SHADER = Shader.Find("Hidden/CustomDepthSSRRV3");
        CustomNormal_SHADER = Shader.Find("Hidden/CandelaNormalV3");
    }

    void OnEnable()
    { 
        // The helper camera is created on each enable (OnDisable destroys its object) and kept
        // hidden and unsaved; it is never enabled, so it only draws when Render or
        // RenderWithShader is called below.
        if (!RTcustom_CAMERA) //create a separate camera to copy MESHES primarily
        {
            GameObject camera_go = new GameObject("RenderCamPos", typeof(Camera)) {hideFlags = HideFlags.HideAndDontSave};
            RTcustom_CAMERA = camera_go.GetComponent<Camera>();
            RTcustom_CAMERA.CopyFrom(GetComponent<Camera>());
            RTcustom_CAMERA.clearFlags = CameraClearFlags.Color;
            RTcustom_CAMERA.renderingPath = RenderingPath.Forward;
            RTcustom_CAMERA.backgroundColor = new Color(0, 0, 0, 0f);
            RTcustom_CAMERA.fieldOfView = OffScreenFOV;
            RTcustom_CAMERA.enabled = false;
        }

        SSRR_MATERIAL = new Material(Shader.Find("Hidden/CandelaSSRRV3")) {hideFlags = HideFlags.HideAndDontSave};
        POST_COMPOSE_MATERIAL = new Material(Shader.Find("Hidden/CandelaComposeV3")) {hideFlags = HideFlags.HideAndDontSave};
        LUMACOMP_MAT = new Material(Shader.Find("Hidden/LumaCompV3")) {hideFlags = HideFlags.HideAndDontSave};
        TOKSVIG_MAT = new Material(Shader.Find("Hidden/Toksvig3")) {hideFlags = HideFlags.HideAndDontSave};
        mat_gaussblur = new Material(Shader.Find("Hidden/GausFastV3")) {hideFlags = HideFlags.HideAndDontSave};
    }
    
    /// <summary>
    /// Releases the helper camera and materials made in OnEnable, plus the textures made lazily in
    /// RenderCandelaSSRR; nulling the texture fields makes the next frame allocate them again.
    /// </summary>
    void OnDisable()
    {
        DestroyImmediate(RTcustom_CAMERA.gameObject);
        DestroyMaterial(SSRR_MATERIAL);
        DestroyMaterial(POST_COMPOSE_MATERIAL);
        DestroyMaterial(LUMACOMP_MAT);
        DestroyMaterial(TOKSVIG_MAT);
        DestroyMaterial(mat_gaussblur);
        DestroyImmediate(reflectionTexture);
        reflectionTexture = null;
        DestroyImmediate(camrt_depth);
        camrt_depth = null;
        DestroyImmediate(camrt_normal);
        camrt_normal = null;
        DestroyImmediate(camrt_color);
        camrt_color = null;
        DestroyImmediate(afterLumaCompRT);
        afterLumaCompRT = null;
        DestroyImmediate(togRT);
        togRT = null;
        DestroyImmediate(blurRT);
        blurRT = null;
    }

    /// <summary>
    /// Runs the offscreen passes in a fixed order, because each pass reads the textures written by
    /// the ones before it; it then leaves the final textures and FOVs on the compose material for
    /// OnRenderImage.
    /// </summary>
    void RenderCandelaSSRR()
    {
        if (RTcustom_CAMERA) //as long as the depth normal camera OK, perform SSRR algorithm
        {  
            // The clamp writes back into the public field. Example: at 1920x1080 with qualitySize
            // 1024, aspect is 1.777…, so the targets are 1820x1024.
            qualitySize = Mathf.Clamp(qualitySize, 512, 2048);
            float aspect = (float)Screen.width / (float)Screen.height;
            int RT_width = (int)((float)qualitySize * aspect);
            int RT_height = qualitySize;

            //update SSRR material settings
            UpdateMaterialProperties(RT_width, RT_height, OffScreenFOV);

            //custom render depth pass 
            RTcustom_CAMERA.CopyFrom(GetComponent<Camera>());
            // CopyFrom overwrites every camera setting, so the forward path, colour clear and
            // offscreen FOV are applied again after it.
            RTcustom_CAMERA.renderingPath = RenderingPath.Forward;
            RTcustom_CAMERA.clearFlags = CameraClearFlags.Color;
            RTcustom_CAMERA.fieldOfView = OffScreenFOV;
            // A white clear fills pixels with no geometry with 1 in the depth texture.
            RTcustom_CAMERA.backgroundColor = new Color(1, 1, 1, 1f);
            // Every target follows this pattern: it is rebuilt only when missing or when the
            // screen-derived size has changed, and otherwise reused.
            if (camrt_depth == null || camrt_depth.width != RT_width || camrt_depth.height != RT_height)
            {
                DestroyImmediate(camrt_depth);
                camrt_depth = new RenderTexture(RT_width, RT_height, 24, RenderTextureFormat.RFloat)
                {
                    filterMode = FilterMode.Point
                };
            }
            RTcustom_CAMERA.targetTexture = camrt_depth;
            // An empty replacement tag draws every object with the depth shader.
            RTcustom_CAMERA.RenderWithShader(CustomDepth_SHADER, string.Empty);
            SSRR_MATERIAL.SetTexture("_depthTexCustom", camrt_depth);


            //custom render normal pass 
            RTcustom_CAMERA.backgroundColor = new Color(0, 0, 0, 0f);
            // Normals are stored at half resolution, so 1820x1024 becomes 910x512.
            if (camrt_normal == null || camrt_normal.width != RT_width / 2 || camrt_normal.height != RT_height / 2)
            {
                DestroyImmediate(camrt_normal);
                camrt_normal = new RenderTexture(RT_width / 2, RT_height / 2, 24, RenderTextureFormat.ARGBHalf);  //store normals into half float since accurate normal precion is cruical for reflection quality
            }
            RTcustom_CAMERA.targetTexture = camrt_normal;
            RTcustom_CAMERA.RenderWithShader(CustomNormal_SHADER, string.Empty);
            SSRR_MATERIAL.SetTexture("_CameraNormalsTexture", camrt_normal);
        
            //custom render to RT color pass (diffuse reflection)
            RTcustom_CAMERA.clearFlags = CameraClearFlags.Skybox;
            // This pass clears to the skybox and draws objects with their own shaders, giving the
            // colour that reflections sample.
            if (camrt_color == null || camrt_color.width != RT_width || camrt_color.height != RT_height)
            {
                DestroyImmediate(camrt_color);
                camrt_color = new RenderTexture(RT_width, RT_height, 16, RenderTextureFormat.ARGBHalf);
            }
            RTcustom_CAMERA.targetTexture = camrt_color;
            RTcustom_CAMERA.Render();
            SSRR_MATERIAL.SetTexture("_SourceColorTexture", camrt_color);
            // The target is detached so the helper camera does not keep pointing at the colour
            // texture.
            RTcustom_CAMERA.targetTexture = null;


            //perform SSR material to get main SSR texture
            RenderTextureFormat ssrrTexFormat = RenderTextureFormat.ARGBHalf;
            if (reflectionTexture == null || reflectionTexture.width != RT_width || reflectionTexture.height != RT_height)
            {
                DestroyImmediate(reflectionTexture);
                reflectionTexture = new RenderTexture(RT_width, RT_height, 0, ssrrTexFormat) {hideFlags = HideFlags.HideAndDontSave, wrapMode = TextureWrapMode.Clamp};
            }
            // The source is null, so the SSR shader works only from the depth, normal and colour
            // textures and the values set in UpdateMaterialProperties.
            Graphics.Blit(null, reflectionTexture, SSRR_MATERIAL);


            //perform luma compensation based on how many steps image marching took
            if (afterLumaCompRT == null || afterLumaCompRT.width != RT_width || afterLumaCompRT.height != RT_height)
            {
                DestroyImmediate(afterLumaCompRT);
                afterLumaCompRT = new RenderTexture(RT_width, RT_height, 0, ssrrTexFormat) {hideFlags = HideFlags.HideAndDontSave, wrapMode = TextureWrapMode.Clamp};
            }
            // Reads the raw reflections and writes the compensated result into afterLumaCompRT,
            // which the blur passes then refine in place.
            Graphics.Blit(reflectionTexture, afterLumaCompRT, LUMACOMP_MAT);
            
            //perform toksvig/specular antialiasing, and store computed colors in "togRT"
            if (togRT == null || togRT.width != RT_width || togRT.height != RT_height)
            {
                DestroyImmediate(togRT);
                togRT = new RenderTexture(RT_width, RT_height, 0, RenderTextureFormat.ARGB32) {hideFlags = HideFlags.HideAndDontSave, wrapMode = TextureWrapMode.Clamp};
            }
            TOKSVIG_MAT.SetFloat("_ToksvigPower", ToksvigPower);
            TOKSVIG_MAT.SetTexture("_CameraNormalsTexture", camrt_normal);
            // The Toksvig pass filters the offscreen colour using the normals and writes 8-bit
            // colour that the blur and compose materials both read.
            Graphics.Blit(camrt_color, togRT, TOKSVIG_MAT);
            
            //apply contact blur pass using toksvig color RT for better colors
            if (blurRT == null || blurRT.width != RT_width || blurRT.height != RT_height)
            {
                DestroyImmediate(blurRT);
                blurRT = new RenderTexture(RT_width, RT_height, 0, ssrrTexFormat) {hideFlags = HideFlags.HideAndDontSave, wrapMode = TextureWrapMode.Clamp};
            }
            mat_gaussblur.SetTexture("_CameraNormalsTexture", camrt_normal);
            mat_gaussblur.SetTexture("_toksvigRT", togRT);
            mat_gaussblur.SetFloat("_ContactBlurPower", ContactBlurPower);
            // A wider radius is used for the first blur pair; the second pair reuses the same
            // material with 0.3.
            float radius = 1.3f;
            mat_gaussblur.SetFloat("_radius", radius);
            // Pass 0 and pass 1 ping-pong between the two textures, so each pair ends with its
            // result back in afterLumaCompRT.
            Graphics.Blit(afterLumaCompRT, blurRT, mat_gaussblur, 0); // performs horizontal pass to blurRT
            Graphics.Blit(blurRT, afterLumaCompRT, mat_gaussblur, 1); // performs vertical pass to afterLumaCompRT
            
            //perform another small gaussian blur pass (contact blur)
            radius = 0.3f;
            mat_gaussblur.SetFloat("_radius", radius);
            Graphics.Blit(afterLumaCompRT, blurRT, mat_gaussblur, 0); // performs horizontal pass to blurRT
            Graphics.Blit(blurRT, afterLumaCompRT, mat_gaussblur, 1); // performs vertical pass to afterLumaCompRT
            

            //final compose material to slap image onto actual render
            POST_COMPOSE_MATERIAL.SetTexture("_CameraNormalsTexture", camrt_normal);
            // These bindings persist on the material and are consumed by the blit in
            // OnRenderImage.
            POST_COMPOSE_MATERIAL.SetTexture("_togRT", togRT);
            POST_COMPOSE_MATERIAL.SetTexture("_SSRtexture", afterLumaCompRT);
            float CurrentCamFOV = GetComponent<Camera>().fieldOfView;
            // Both FOVs go to the compose shader so it can relate main-camera screen positions to
            // the wider offscreen render.
            POST_COMPOSE_MATERIAL.SetFloat("_CurrentCamFOV", CurrentCamFOV);
            POST_COMPOSE_MATERIAL.SetFloat("_OffScreenFOV", OffScreenFOV);
        }
    }

    /// <summary>
    /// ImageEffectOpaque runs this effect after opaque geometry and before transparent objects are
    /// drawn.
    /// </summary>
    [ImageEffectOpaque]
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        RenderCandelaSSRR();
        // Composes the source image with the reflection textures bound in RenderCandelaSSRR.
        Graphics.Blit(source, destination, POST_COMPOSE_MATERIAL);
    }

    /// <summary>
    /// Syncs the helper camera to the main camera and uploads the marching parameters and matrices
    /// built from the offscreen size and FOV.
    /// </summary>
    void UpdateMaterialProperties(int sWidth, int sHeight, float OffscreenFOV)
    {
        if (SSRR_MATERIAL)
        {
            //custom render depth camera setup
            RTcustom_CAMERA.CopyFrom(GetComponent<Camera>());
            RTcustom_CAMERA.renderingPath = RenderingPath.Forward;
            RTcustom_CAMERA.clearFlags = CameraClearFlags.Color;
            RTcustom_CAMERA.fieldOfView = OffscreenFOV;


            //ssrr material properties
            SSRR_MATERIAL.SetFloat("_OIEUFJKSHFVUIHEVVSI", GlobalStepSize);
            SSRR_MATERIAL.SetFloat("_ERUIAZDFALOIFOEIUFOEIF", Bias);
            SSRR_MATERIAL.SetFloat("_FAEOUDCVAHEFIOAUEALFK", GlobalStepCount);
            SSRR_MATERIAL.SetFloat("_UAFEUYFDALJROIUOAIF", DistanceFade);
            SSRR_MATERIAL.SetFloat("_FFEUIAFIEJOAIDFLAIFE", OffScreenCutoff);
            Matrix4x4 _ViewProjectionInverseMatrix; //calculate world space ray dir by transforming the ray back.
            // Maps clip-space x and y from [-1,1] to [0,1]; for example, x = 0 becomes 0.5.
            Matrix4x4 _ScreenMatrix = Matrix4x4.TRS(new Vector3(0.5f, 0.5f, 0.0f), Quaternion.identity, new Vector3(0.5f, 0.5f, 1.0f));
            Matrix4x4 _ViewPortMatrix = Matrix4x4.Scale(new Vector3(sWidth, sHeight, 1.0f));
            Matrix4x4 _ProjMatrix = RTcustom_CAMERA.projectionMatrix;
            Matrix4x4 _InverseViewMatrix = RTcustom_CAMERA.projectionMatrix;
            // On Direct3D the depth row of the matrix is remapped so that clip z spans 0..w
            // instead of -w..w.
            bool d3d = SystemInfo.graphicsDeviceVersion.IndexOf("Direct3D") > -1;
            if (d3d)
            {
                for (int i = 0; i < 4; ++i)
                {
                    // Each column's z entry becomes half z plus half w; for example, z = -w gives
                    // 0 and z = w gives w.
                    _InverseViewMatrix[2, i] = _InverseViewMatrix[2, i] * 0.5f + _InverseViewMatrix[3, i] * 0.5f;
                }
            }
            // Projection followed by the 0..1 remap and pixel scaling, so clip x = 0 lands at 0.5
            // × sWidth.
            Matrix4x4 _EyeToWorld = _ViewPortMatrix * _ScreenMatrix * _ProjMatrix;
            // Built with the main camera's view matrix; its inverse is published globally as
            // _ViewProjectInverse.
            _ProjMatrix = _InverseViewMatrix * GetComponent<Camera>().worldToCameraMatrix;
            _ViewProjectionInverseMatrix = _ProjMatrix.inverse;
            Shader.SetGlobalMatrix("_ViewProjectInverse", _ViewProjectionInverseMatrix);
            SSRR_MATERIAL.SetMatrix("_HHFEYUUYYUAFEEEED", _EyeToWorld);
            // One-texel size of the offscreen target, e.g. 1/1820 by 1/1024.
            SSRR_MATERIAL.SetVector("_EIUAIUFEIGGFAHGGGHAE", new Vector4(1.0f / sWidth, 1.0f / sHeight, 0.0f, 0.0f));
            SSRR_MATERIAL.SetMatrix("_JFEIJDVAJLDFJEIJAFLKEIEAA", RTcustom_CAMERA.projectionMatrix.inverse);
            SSRR_MATERIAL.SetMatrix("_EIUAFINVIOIOIEUIUAF", RTcustom_CAMERA.worldToCameraMatrix);
        }
    }
}
