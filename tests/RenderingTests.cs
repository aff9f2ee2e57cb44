// Quality tiers, environment globals, post processes and material helpers.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Q = EngineManager.QualityLevel;

public class RenderingTests : GameTest
{
    /// <summary>
    /// The manager under test and the environment it should register.
    /// </summary>
    EngineManager m_manager;
    EnvironmentObject m_env;
    /// <summary>
    /// m_main is the camera the haze camera follows, m_haze is the manager's heat-haze camera, and
    /// m_scene is the scene camera.
    /// </summary>
    Camera m_main, m_haze, m_scene;

    /// <summary>
    /// Creates a named child object, keeping its local transform because SetParent is called with
    /// false, and adds the component.
    /// </summary>
    static T Add<T>(string name, Transform parent) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    /// <summary>The manager and its heat-haze camera, a main camera, a scene with cameras and sun.</summary>
    void Rig(System.Action<EnvironmentObject.EnvironmentData> data = null)
    {
        var engine = new GameObject("EngineManager");
        // Both roots stay inactive while they are assembled. Their components' Awake and OnEnable
        // run only at the final SetActive calls, when the cameras, sun and environment data
        // already exist.
        engine.SetActive(false);
        m_manager = engine.AddComponent<EngineManager>();
        m_haze = Add<AirDistortionPostProcess>("HeatHaze", engine.transform).GetComponent<Camera>();
        m_main = new GameObject("MainCamera").AddComponent<Camera>();
        // The tag makes this Camera.main, the camera whose position, rotation and field of view
        // the haze camera copies.
        m_main.tag = "MainCamera";
        var scene = new GameObject("Scene");
        scene.SetActive(false);
        m_scene = Add<Camera>("SceneCamera", scene.transform);
        Add<Camera>("AlphaCamera", m_scene.transform);
        m_env = Add<Light>("Sun", scene.transform).gameObject.AddComponent<EnvironmentObject>();
        m_env.data = new EnvironmentObject.EnvironmentData();
        // The optional callback edits the environment data before anything is enabled, so the
        // first update already sees those values.
        if (data != null) data(m_env.data);
        // The engine is enabled before the scene, so the manager exists when the scene's
        // environment enables and registers.
        engine.SetActive(true);
        scene.SetActive(true);
    }

    [Fact]
    public void QualityTiersSetGlobalsKeywordsAndTheSceneBuffer()
    {
        Rig();
        m_main.transform.position = new Vector3(1, 2, 3);
        m_main.transform.eulerAngles = new Vector3(10, 20, 0);
        m_main.fieldOfView = 45;
        m_manager.airDistortionDensity = 4;
        m_manager.airDistortionNoiseTex = new Texture2D(4, 4);
        Engine.Step();
        // After one step the haze material carries the density, the noise texture and a noise
        // parameter of 0.5, 0.5.
        var haze = Field<Material>(m_haze.GetComponent<AirDistortionPostProcess>(), "mMaterial");
        Assert.Equal(4f, haze.GetFloat("_Density"));
        Assert.Same(m_manager.airDistortionNoiseTex, haze.GetTexture("_NoiseTex"));
        Assert.Equal(new Vector4(0.5f, 0.5f, 0, 0), haze.GetVector("_NoiseParam"));
        Assert.Equal(m_main.transform.position, m_haze.transform.position);
        Assert.Equal(m_main.transform.rotation, m_haze.transform.rotation);
        Assert.Equal(45f, m_haze.fieldOfView);
        // The heat-haze camera renders into a quarter-size target, so the distortion is available.
        Assert.Equal((480, 270), (m_haze.targetTexture.width, m_haze.targetTexture.height));
        Assert.True(m_manager.CheckAirDistortionAvail());

        // Sets a tier and checks the scene buffer's size. HighQuality is the starting level, so it
        // is not set again. After a step it checks that the scene camera renders into that same
        // buffer. All four sizes are 16:9: 1024x576, 1280x720, 1344x756 and 1600x900.
        RenderTexture Tier(Q level, int w, int h)
        {
            if (level != Q.HighQuality) m_manager.SetQualityLevel(level);
            var buffer = m_manager.getSceneRenderTexture();
            Assert.Equal((w, h), (buffer.width, buffer.height));
            Engine.Step();
            Assert.Same(buffer, m_scene.targetTexture);
            return buffer;
        }
        // Checks shadows, the global mipmap bias and two keyword pairs. In each ON/OFF pair
        // exactly one keyword is enabled.
        void Flags(bool shadow, float bias, bool on)
        {
            Assert.Equal(shadow, m_manager.globalShadowEnable);
            Assert.Equal(bias, Shader.GetGlobalFloat("_MipmapBias"));
            Assert.Equal(new[] { on, !on, on, !on }, new[] { "NORMALMAP_ON", "NORMALMAP_OFF", "SOFTBLEND_ON", "SOFTBLEND_OFF" }.Select(Shader.IsKeywordEnabled));
        }
        Assert.Equal((int)Q.HighQuality, m_manager.GetQualityLevel());
        Tier(Q.HighQuality, 1344, 756);
        Flags(true, -0.65f, true);
        Tier(Q.LowQuality, 1024, 576);
        Flags(false, 0f, false);
        // The density is changed before switching to medium, and the haze material shows 2 after
        // the switch.
        m_manager.airDistortionDensity = 2;
        Tier(Q.MediumQuality, 1280, 720);
        Flags(true, 0f, true);
        Assert.Equal(2f, haze.GetFloat("_Density"));
        var perfect = Tier(Q.PerfectQuality, 1600, 900);
        // FixScreenPos maps a 1920x1080 screen position into the 1600x900 perfect buffer.
        // 960·1600/1920 gives 800, 540·900/1080 gives 450, and z 7 becomes 0.
        Assert.Equal(new Vector3(800, 450, 0), EngineManager.FixScreenPos(new Vector3(960, 540, 7)));

        m_manager.airDistortionDensity = 1;
        // Setting PerfectQuality again while already at that level keeps the same buffer. Neither
        // this call nor the step applies the new density 1, so the material keeps 2.
        m_manager.SetQualityLevel(Q.PerfectQuality);
        Engine.Step();
        Assert.Same(perfect, m_manager.getSceneRenderTexture());
        Assert.Equal(2f, haze.GetFloat("_Density"));
    }

    [Fact]
    public void EnvironmentRegistersAndSetsLightShAndFogGlobals()
    {
        var grey = new Color(0.5f, 0.5f, 0.5f, 1);
        Rig(d =>
        {
            d.sceneDirectionalLightColor = grey;
            d.playerDirectionalLightColor = new Color(0.5f, 0.4f, 0.2f, 1);
            d.playerAmbientLightColor = grey;
            d.sceneSHAr = new Vector4(1, 2, 3, 4);
            d.fogMode = FogMode.Exponential;
            d.fogColor = grey;
            d.fogDensity = 0.02f;
            d.fogStartDistance = 10;
            d.fogEndDistance = 110;
        });
        Assert.Same(m_env, m_manager.currentEnv);
        m_scene.transform.eulerAngles = new Vector3(0, 90, 0);
        m_env.transform.eulerAngles = new Vector3(90, 0, 0);
        Engine.Step();

        // Player light and ambient colours come out squared per channel: 0.5, 0.4, 0.2 becomes
        // 0.25, 0.16, 0.04, and grey becomes quarter. Fog colour is squared the same way, but the
        // scene light colour is not.
        var quarter = new Color(0.25f, 0.25f, 0.25f, 1);
        Assert.Equal(grey, Shader.GetGlobalColor("_SceneDiffuseLightColor"));
        Assert.Equal(new Color(0.25f, 0.16f, 0.04f, 1), Shader.GetGlobalColor("_PlayerDiffuseLightColor"));
        Assert.Equal(quarter, Shader.GetGlobalColor("_PlayerAmbientLightColor"));
        Assert.Equal(quarter, Shader.GetGlobalColor("_FogColor"));
        Assert.Equal(new Vector4(1, 2, 3, 4), Shader.GetGlobalVector("_Scene_SHAr"));
        Assert.Equal(1f, Shader.GetGlobalFloat("_Scene_SH_Factor"));
        Assert.Equal(new[] { false, true, false }, new[] { "LINEAR_FOG_ON", "EXP_FOG_ON", "EXP2_FOG_ON" }.Select(Shader.IsKeywordEnabled));
        // Holds the density 0.02, then 0, then -1/(end-start) and end/(end-start). With start 10
        // and end 110 the span is 100, giving -0.01 and 1.1.
        Assert.Equal(new Vector4(0.02f, 0, -0.01f, 1.1f), Shader.GetGlobalVector("_FogParam"));
        // The scene camera yawed 90 degrees looks along +x. The sun pitched 90 degrees points
        // straight down.
        Assert.Equal(new Vector4(1, 0, 0, 0), Shader.GetGlobalVector("_CamDir"));
        Assert.Equal(new Vector4(0, -1, 0, 0), Shader.GetGlobalVector("_SunDir"));

        m_env.data.fog = false;
        // UpdateShader is called directly, without a step. With fog off, all three fog keywords
        // are cleared.
        m_env.UpdateShader();
        Assert.DoesNotContain(new[] { "LINEAR_FOG_ON", "EXP_FOG_ON", "EXP2_FOG_ON" }, Shader.IsKeywordEnabled);

        // The last enabled environment is current; disabling an older one leaves it registered.
        var newer = Add<EnvironmentObject>("Sun2", m_env.transform.parent);
        Assert.Same(newer, m_manager.currentEnv);
        m_env.gameObject.SetActive(false);
        Assert.Same(newer, m_manager.currentEnv);
        newer.gameObject.SetActive(false);
        Assert.Null(m_manager.currentEnv);

        // A scene camera without an alpha camera is still set up; a scene without one is skipped.
        var bare = new GameObject("Bare");
        bare.SetActive(false);
        var lone = Add<Camera>("SceneCamera", bare.transform);
        Add<EnvironmentObject>("Sun3", bare.transform);
        Add<EnvironmentObject>("Sun4", new GameObject("Empty").transform);
        bare.SetActive(true);
        Engine.Step();
        // No exception is raised during the step. The lone scene camera still gets depth texture
        // mode and renders into the manager's scene buffer.
        Assert.Empty(Engine.Exceptions);
        Assert.Equal(DepthTextureMode.Depth, lone.depthTextureMode);
        Assert.Same(m_manager.getSceneRenderTexture(), lone.targetTexture);
    }

    [Fact]
    public void CandelaSsrSizesItsTargetsAndSetsItsMatrices()
    {
        var ssr = new GameObject("SSRCamera").AddComponent<CandelaSSRRV3>();
        var cam = ssr.GetComponent<Camera>();
        cam.fieldOfView = 50;
        cam.transform.position = new Vector3(0, 1, -5);
        // OnRenderImage is not public, so it is invoked by reflection with the source and a null
        // destination.
        var method = typeof(CandelaSSRRV3).GetMethod("OnRenderImage", BindingFlags.NonPublic | BindingFlags.Instance);
        var source = new RenderTexture(1920, 1080, 24);
        method.Invoke(ssr, new object[] { source, null });

        var depth = Field<RenderTexture>(ssr, "camrt_depth");
        var normal = Field<RenderTexture>(ssr, "camrt_normal");
        // The depth target's height is the quality size, 1024. Its width keeps the source aspect:
        // 1024·1920/1080 ≈ 1820.4, stored as 1820. It uses a float format and point filtering. The
        // normal target is half of this in each direction, 910x512.
        Assert.Equal((1820, 1024, RenderTextureFormat.RFloat, FilterMode.Point), (depth.width, depth.height, depth.format, depth.filterMode));
        Assert.Equal((910, 512), (normal.width, normal.height));
        var ssrr = Field<Material>(ssr, "SSRR_MATERIAL");
        Assert.Same(depth, ssrr.GetTexture("_depthTexCustom"));
        Assert.Same(normal, ssrr.GetTexture("_CameraNormalsTexture"));
        // This vector holds the reciprocal width and height of the depth target.
        Assert.Equal(new Vector4(1f / 1820, 1f / 1024, 0, 0), ssrr.GetVector("_EIUAIUFEIGGFAHGGGHAE"));
        // The projection uses a fixed 110-degree field of view at the source aspect, not the
        // camera's 50. The screen matrix maps clip range -1..1 to 0..1, and the scale then
        // converts that to target pixels.
        var proj = Matrix4x4.Perspective(110, 1920f / 1080, cam.nearClipPlane, cam.farClipPlane);
        var screen = Matrix4x4.TRS(new Vector3(0.5f, 0.5f, 0), Quaternion.identity, new Vector3(0.5f, 0.5f, 1));
        Assert.Equal(Matrix4x4.Scale(new Vector3(1820, 1024, 1)) * screen * proj, ssrr.GetMatrix("_HHFEYUUYYUAFEEEED"));
        // The global inverse view-projection combines the same 110-degree projection with the
        // camera's view matrix.
        Assert.Equal((proj * cam.worldToCameraMatrix).inverse, Shader.GetGlobalMatrix("_ViewProjectInverse"));
        var compose = Field<Material>(ssr, "POST_COMPOSE_MATERIAL");
        Assert.Same(Field<RenderTexture>(ssr, "afterLumaCompRT"), compose.GetTexture("_SSRtexture"));
        Assert.Equal((50f, 110f), (compose.GetFloat("_CurrentCamFOV"), compose.GetFloat("_OffScreenFOV")));

        // An out-of-range quality is clamped, and the targets are rebuilt at the new size.
        ssr.qualitySize = 4096;
        method.Invoke(ssr, new object[] { source, null });
        // 4096 is clamped to 2048. The new depth width is 2048·1920/1080 ≈ 3640.9, stored as 3640,
        // and the material now points at the rebuilt target.
        Assert.Equal(2048, ssr.qualitySize);
        var bigger = Field<RenderTexture>(ssr, "camrt_depth");
        Assert.Equal((3640, 2048), (bigger.width, bigger.height));
        Assert.Same(bigger, ssrr.GetTexture("_depthTexCustom"));

        // Disabling destroys the hidden helper camera's object; enabling again makes one.
        ssr.enabled = false;
        // Engine.Roots lists the scene's root objects. The helper object appears there, not under
        // the SSR camera.
        Assert.DoesNotContain(Engine.Roots(), g => g.name == "RenderCamPos");
        ssr.enabled = true;
        Assert.Single(Engine.Roots(), g => g.name == "RenderCamPos");
    }

    [Fact]
    public void MaterialHelpersSetTheirValues()
    {
        var opaque = new GameObject("OpaqueCamera").AddComponent<OpaquePostProcess>();
        Assert.True(opaque.enabled);
        // UpdataColorGrading switches the named keyword on the post process material, on with true
        // and off with false.
        opaque.UpdataColorGrading("GRADING_WARM", true);
        var grading = Field<Material>(opaque, "mMaterial");
        Assert.True(grading.IsKeywordEnabled("GRADING_WARM"));
        opaque.UpdataColorGrading("GRADING_WARM", false);
        Assert.False(grading.IsKeywordEnabled("GRADING_WARM"));

        var lamp = new GameObject("PointLight");
        lamp.transform.position = new Vector3(1, 2, 3);
        var floor = new Material(Shader.Find("Custom/Floor"));
        var helper = new GameObject("Floor").AddComponent<PointLightAttriToShader>();
        helper.pointLightObj = lamp;
        helper.material = floor;
        var glass = new GameObject("Glass").AddComponent<MeshRenderer>();
        var shared = new Material(Shader.Find("Custom/Glass"));
        glass.material = shared;
        glass.gameObject.AddComponent<ChangeRenderQueue>();
        Engine.Step();
        // The floor material receives the lamp's world position with w set to 0. After the lamp
        // moves it is updated again on the next step.
        Assert.Equal(new Vector4(1, 2, 3, 0), floor.GetVector("_PointLightPosition0"));
        // After the step the renderer's material has queue 2450, while the material object that
        // was assigned keeps 2000.
        Assert.Equal(2450, glass.material.renderQueue);
        Assert.Equal(2000, shared.renderQueue);
        lamp.transform.position = new Vector3(4, 5, 6);
        Engine.Step();
        Assert.Equal(new Vector4(4, 5, 6, 0), floor.GetVector("_PointLightPosition0"));
    }

    [Fact]
    public void SlideshowChangesEveryThreeSecondsAndViewportFollowsItsCorners()
    {
        var slide = new GameObject("Slide").AddComponent<UITexture>();
        var show = new GameObject("Slideshow");
        // The object stays inactive until its fields are set. When it is activated, the first
        // texture is shown at once.
        show.SetActive(false);
        var helper = show.AddComponent<ChangeTextureHelper>();
        helper.textures = new[] { new Texture2D(1, 1), new Texture2D(2, 2) };
        helper.TargetUI = slide;
        show.SetActive(true);
        Assert.Same(helper.textures[0], slide.mainTexture);
        // The step lengths add up to 1, 3.5, 5.5 and 7 seconds. The slide changes at 3 and again
        // at 6, where it wraps back to the first texture.
        foreach (var (dt, shown) in new[] { (1f, 0), (2.5f, 1), (2f, 1), (1.5f, 0) })
        {
            Engine.Step(dt);
            Assert.Same(helper.textures[shown], slide.mainTexture);
        }

        // An orthographic camera of size 5 on 1920x1080: these corners are a quarter in from each side.
        var source = new GameObject("UICamera").AddComponent<Camera>();
        source.orthographic = true;
        source.transform.position = new Vector3(0, 0, -10);
        var viewport = new GameObject("Viewport").AddComponent<UIViewport>();
        viewport.sourceCamera = source;
        viewport.topLeft = new GameObject("TopLeft").transform;
        viewport.topLeft.position = new Vector3(-40f / 9, 2.5f, 0);
        viewport.bottomRight = new GameObject("BottomRight").transform;
        // With an orthographic size of 5, the view is 10 units high and 10·16/9 = 160/9 wide.
        // Corners at x ±40/9 and y ±2.5 span the middle half in each direction.
        viewport.bottomRight.position = new Vector3(40f / 9, -2.5f, 0);
        viewport.fullSize = 2;
        Engine.Step();
        var cam = viewport.GetComponent<Camera>();
        Assert.Equal(new Vector4(0.25f, 0.25f, 0.5f, 0.5f), new Vector4(cam.rect.x, cam.rect.y, cam.rect.width, cam.rect.height));
        // The camera's size matches fullSize 2 times the 0.5 height fraction of its rect.
        Assert.Equal(1f, cam.orthographicSize, 4);
    }
}
