/*
 * Stores one scene's lighting, fog, shadow and spherical-harmonic settings in a serializable block
 * and pushes them into global shader state. It also points the "SceneCamera" under the parent, and
 * its optional child "AlphaCamera", at an EngineManager. Awake finds the directional light on this
 * object and the two cameras. OnEnable registers this component as the manager's currentEnv, and
 * OnDisable removes it. UpdateEnv applies UpdateCamera and then UpdateShader only while the init
 * flag is set, then clears the flag; Init sets it again so the next UpdateEnv reapplies
 * everything. Because of ExecuteInEditMode, all of this also runs in the editor.
 */
using UnityEngine;

using System;


using UnityEngine.Rendering;

using UnityEngine.SceneManagement;

[ExecuteInEditMode]

public class EnvironmentObject : MonoBehaviour
{

    //enviroment setting

    [Serializable]
    public class EnvironmentData
    {

        public bool sceneAmbientSkybox = true;

        public Color sceneAmbientSkyColor = Color.blue;

        public Color sceneAmbientEquatorColor = Color.blue;

        public Color sceneAmbientGroundColor = Color.yellow;

        [Range(0.0f, 5.0f)]
        public float sceneAmbientIntensity = 1.0f;

        public Color sceneDirectionalLightColor = Color.white;

        [Range(0.0f, 5.0f)]
        public float sceneDirectionalLightIntensity = 1.0f;

        /// <summary>
        /// The seven vectors are copied as they are into _Scene_SHAr through _Scene_SHC; nothing in
        /// this component computes them.
        /// </summary>
        public Vector4 sceneSHAr = new Vector4();

        public Vector4 sceneSHAg = new Vector4();

        public Vector4 sceneSHAb = new Vector4();

        public Vector4 sceneSHBr = new Vector4();

        public Vector4 sceneSHBg = new Vector4();

        public Vector4 sceneSHBb = new Vector4();

        public Vector4 sceneSHC = new Vector4();

        public Material sceneSkybox;

        public Color playerDirectionalLightColor = Color.white;

        [Range(0.0f, 5.0f)]
        public float playerDirectionalLightIntensity = 1.0f;

        public Color playerAmbientLightColor = Color.white;

        [Range(0.0f, 5.0f)]
        public float playerAmbientLightIntensity = 1.0f;

        public Color playerReflectionColor = Color.white;

        [Range(0.0f, 5.0f)]
        public float playerReflectionIntensity = 1.0f;

        public bool shadow = true;

        [Range(0.0f, 1.0f)]
        public float shadowStrength = 1.0f;

        [Range(0.0f, 500.0f)]
        public float shadowDistance = 50.0f;

        public bool fog = true;

        public Color fogColor = Color.yellow;

        public FogMode fogMode = FogMode.Linear;

        public float fogDensity = 0.01f;

        public float fogStartDistance = 0.0f;

        public float fogEndDistance = 300.0f;

        public GameObject cameraEffect0;

        public GameObject cameraEffect1;

        public GameObject playerEffect0;

        public GameObject playerEffect1;

    }

    [SerializeField]

    public EnvironmentData data;

    /// <summary>
    /// Holds the last buffer built by CreateCommandBuffer so DestroyCommandBuffer can detach it
    /// from both cameras.
    /// </summary>
    CommandBuffer m_afterDepthTexturePass;

    EngineManager envManager;

    Light directionalLight;

    Camera sceneCamera;

    Camera alphaCamera;

    /// <summary>
    /// Starts true so the first UpdateEnv after a manager is found applies both the camera and the
    /// shader settings.
    /// </summary>
    bool init = true;

    private void Awake()
    {

        // Gives later reads of data an object to work on; Start repeats the same guard.
        if (data == null)
        {

            data = new EnvironmentData();

        }

        directionalLight = GetComponent<Light>();

        // Requires a parent transform; both cameras are found by child name, and either may be
        // absent.
        Transform sceneCameraObj = transform.parent.Find("SceneCamera");

        if (sceneCameraObj)
        {
            sceneCamera = sceneCameraObj.GetComponent<Camera>();

            Transform alphaCameraObj = sceneCameraObj.Find("AlphaCamera");

            if (alphaCameraObj)
            {

                alphaCamera = alphaCameraObj.GetComponent<Camera>();

            }

        }

    }

    /// <summary>
    /// The alpha camera is optional, as in Awake: without it only the scene camera is set.
    /// </summary>
    void SwitchMainCamera()
    {

        // The alpha camera's enabled state follows the manager's additional-camera setting
        // whenever that camera exists.
        if (alphaCamera && envManager.getAdditionalCamEnable())
        {

            alphaCamera.enabled = true;

        }

        else if (alphaCamera)
        {

            alphaCamera.enabled = false;

        }

        sceneCamera.hdr = true;

        // A depth texture is generated only when the manager asks for one; otherwise the depth
        // pass is switched off.
        if (envManager.getDepthEnable())
        {

            sceneCamera.depthTextureMode = DepthTextureMode.Depth;

        }

        else
        {

            sceneCamera.depthTextureMode = DepthTextureMode.None;

        }

        // The alpha camera renders no depth of its own and copies the scene camera's clip planes
        // and field of view so both views line up.
        if (alphaCamera)
        {

            alphaCamera.depthTextureMode = DepthTextureMode.None;

            alphaCamera.farClipPlane = sceneCamera.farClipPlane;

            alphaCamera.nearClipPlane = sceneCamera.nearClipPlane;

            alphaCamera.fieldOfView = sceneCamera.fieldOfView;

        }

    }

    /// <summary>
    /// Replaces any earlier buffer, then binds the target active after the depth-texture pass as
    /// the global _MyDepthMap; the buffer is built even when cam is null but is then attached
    /// nowhere.
    /// </summary>
    void CreateCommandBuffer(Camera cam)
    {

        DestroyCommandBuffer();

        m_afterDepthTexturePass = new CommandBuffer();

        m_afterDepthTexturePass.name = "depthmap Copy";

        m_afterDepthTexturePass.SetGlobalTexture("_MyDepthMap", new RenderTargetIdentifier(BuiltinRenderTextureType.CurrentActive));

        if (cam)
        {

            cam.AddCommandBuffer(CameraEvent.AfterDepthTexture, m_afterDepthTexturePass);

        }

    }

    /// <summary>
    /// Removes the buffer from whichever cameras still exist; the field itself is left as it is.
    /// </summary>
    void DestroyCommandBuffer()
    {

        if (m_afterDepthTexturePass != null)
        {

            if (sceneCamera)
            {

                sceneCamera.RemoveCommandBuffer(CameraEvent.AfterDepthTexture, m_afterDepthTexturePass);

            }

            if (alphaCamera)
            {

                alphaCamera.RemoveCommandBuffer(CameraEvent.AfterDepthTexture, m_afterDepthTexturePass);

            }

        }

    }

    void Start()
    {

        if (data == null)
        {

            data = new EnvironmentData();

        }

        UpdateCamera();

    }

    void OnEnable()
    {

        // Takes the first active EngineManager found; if there is none, envManager stays null and
        // UpdateEnv and UpdateCamera return at once.
        envManager = FindObjectOfType<EngineManager>();

        if (envManager)
        {

            envManager.currentEnv = this;

        }

    }

    void OnDisable()
    {

        // Clears the registration only if it still points here, so an environment enabled later
        // keeps its own entry.
        if (envManager && envManager.currentEnv == this)
        {

            envManager.currentEnv = null;

        }

        envManager = null;

    }

    void OnDestroy()
    {

        if (sceneCamera)
        {

            // With no target texture, the camera renders to the screen again.
            sceneCamera.targetTexture = null;

        }

        DestroyCommandBuffer();

    }

    public void UpdateCamera()
    {

        // SwitchMainCamera dereferences both the manager and the scene camera, so these two checks
        // must come before it.
        if (!envManager)
        {

            return;

        }

        if (!sceneCamera)
        {

            return;

        }

        sceneCamera.targetTexture = envManager.getSceneRenderTexture();

        SwitchMainCamera();
        //update main camera

    }

    /// <summary>
    /// Only marks the settings for reapplication on the next UpdateEnv; it always returns true.
    /// </summary>
    public bool Init()
    {
        init = true;
        return true;

    }

    public void UpdateShader()
    {

        // Exactly one of EDITOR_ON and EDITOR_OFF is enabled at a time, chosen by whether the game
        // is playing.
        if (Application.isPlaying)
        {

            Shader.DisableKeyword("EDITOR_ON");

            Shader.EnableKeyword("EDITOR_OFF");

        }

        else
        {

            Shader.DisableKeyword("EDITOR_OFF");

            Shader.EnableKeyword("EDITOR_ON");

        }

        QualitySettings.shadowDistance = data.shadowDistance;
        //update LightSetting



        //Shader material global setting

        Shader.SetGlobalColor("_SceneDiffuseLightColor", data.sceneDirectionalLightColor);

        Shader.SetGlobalFloat("_SceneDiffuseLightIntensity", data.sceneDirectionalLightIntensity);

        // Multiplying a color by itself squares each channel, alpha included, so 0.5 becomes 0.25;
        // the scene light color above is passed through unsquared.
        Shader.SetGlobalColor("_PlayerDiffuseLightColor", data.playerDirectionalLightColor * data.playerDirectionalLightColor);

        Shader.SetGlobalFloat("_PlayerDiffuseLightIntensity", data.playerDirectionalLightIntensity);

        Shader.SetGlobalColor("_PlayerAmbientLightColor", data.playerAmbientLightColor * data.playerAmbientLightColor);

        Shader.SetGlobalFloat("_PlayerAmbientLightIntensity", data.playerAmbientLightIntensity);

        Shader.SetGlobalColor("_PlayerReflectionColor", data.playerReflectionColor * data.playerReflectionColor);

        Shader.SetGlobalFloat("_PlayerReflectionIntensity", data.playerReflectionIntensity);

        Shader.SetGlobalVector("_Scene_SHAr", data.sceneSHAr);

        Shader.SetGlobalVector("_Scene_SHAg", data.sceneSHAg);

        Shader.SetGlobalVector("_Scene_SHAb", data.sceneSHAb);

        Shader.SetGlobalVector("_Scene_SHBr", data.sceneSHBr);

        Shader.SetGlobalVector("_Scene_SHBg", data.sceneSHBg);

        Shader.SetGlobalVector("_Scene_SHBb", data.sceneSHBb);

        Shader.SetGlobalVector("_Scene_SHC", data.sceneSHC);

        // Acts as a 1-or-0 weight that shaders can use to switch the spherical-harmonic ambient on
        // or off.
        if (data.sceneAmbientSkybox)
        {

            Shader.SetGlobalFloat("_Scene_SH_Factor", 1.0f);
        }

        else
        {

            Shader.SetGlobalFloat("_Scene_SH_Factor", 0.0f);

        }


        //For sky sphere cube light Direction

        if (sceneCamera)
        {

            // TransformDirection of forward gives the world-space view direction; _SunDir below is
            // the light's world-space direction.
            Shader.SetGlobalVector("_CamDir", sceneCamera.transform.TransformDirection(Vector3.forward));

        }

        if (directionalLight)
        {

            Shader.SetGlobalVector("_SunDir", directionalLight.transform.TransformDirection(Vector3.forward));

        }

        //Fog


        if (!data.fog)
        {

            // With fog off, all three fog keywords are disabled; otherwise exactly the one
            // matching fogMode is enabled.
            Shader.DisableKeyword("LINEAR_FOG_ON");

            Shader.DisableKeyword("EXP_FOG_ON");

            Shader.DisableKeyword("EXP2_FOG_ON");

        }

        else
        {

            if (data.fogMode == FogMode.Linear)
            {

                Shader.DisableKeyword("EXP_FOG_ON");

                Shader.DisableKeyword("EXP2_FOG_ON");

                Shader.EnableKeyword("LINEAR_FOG_ON");


            }

            else if (data.fogMode == FogMode.Exponential)
            {

                Shader.DisableKeyword("LINEAR_FOG_ON");

                Shader.DisableKeyword("EXP2_FOG_ON");

                Shader.EnableKeyword("EXP_FOG_ON");

            }

            else if (data.fogMode == FogMode.ExponentialSquared)
            {

                Shader.DisableKeyword("LINEAR_FOG_ON");

                Shader.DisableKeyword("EXP_FOG_ON");

                Shader.EnableKeyword("EXP2_FOG_ON");

            }

        }

        //all linear

        Shader.SetGlobalColor("_FogColor", data.fogColor * data.fogColor);

        Vector4 fogParam;

        fogParam = new Vector4();

        fogParam.x = data.fogDensity;

        // z and w let a shader compute the linear fog factor as z*d + w = (end - d)/(end - start).
        // For example, with start 0 and end 300, z = -1/300 and w = 1, so d = 150 gives 0.5. The
        // end distance must differ from the start distance, and y is left at 0.
        fogParam.z = -1.0f / (data.fogEndDistance - data.fogStartDistance);

        fogParam.w = (data.fogEndDistance) / (data.fogEndDistance - data.fogStartDistance);

        Shader.SetGlobalVector("_FogParam", fogParam);

    }

    /// <summary>
    /// Does nothing until a manager is found, then applies camera and shader once after each
    /// Init.
    /// </summary>
    public void UpdateEnv()
    {

        if (!envManager)
        {

            return;

        }

        // Clearing the flag after applying makes repeated calls cost nothing until Init is called
        // again.
        if (init)
        {

            UpdateCamera();

            UpdateShader();

            init = false;

        }


    }

}
