// Stand-in for Unity's rendering settings and calls (Graphics, QualitySettings, Gizmos, command
// buffers): only the members the game's scripts call. There is no GPU: calls are recorded or do
// nothing, and settings keep the values set on them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }
    public enum AnisotropicFiltering { Disable = 0, Enable = 1, ForceEnable = 2 }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
    }

    public static class QualitySettings
    {
        public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
        public static int antiAliasing { get; set; }
        public static float shadowDistance { get; set; } = 150f;
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1 }
    public enum GraphicsDeviceType { OpenGLES3 = 11, Vulkan = 21 }
    public enum CameraEvent { AfterDepthTexture = 1 }
    public enum BuiltinRenderTextureType { CurrentActive = 1 }

    public struct RenderTargetIdentifier
    {
        public readonly BuiltinRenderTextureType type;
        public RenderTargetIdentifier(BuiltinRenderTextureType type) { this.type = type; }
    }

    /// <summary>Records the global textures it would bind.</summary>
    public class CommandBuffer
    {
        public string name { get; set; } = "";
        public readonly Dictionary<string, RenderTargetIdentifier> globalTextures = new Dictionary<string, RenderTargetIdentifier>();
        public void SetGlobalTexture(string name, RenderTargetIdentifier value) { globalTextures[name] = value; }
    }
}
