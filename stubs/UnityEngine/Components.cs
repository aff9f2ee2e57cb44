// Stand-in for Unity's built-in components (Camera, Light, renderers, colliders, legacy Animation,
// particles, audio, Canvas): only the members the game's scripts call. No renderer: the camera's
// projection maths is real (WorldToScreenPoint and its inverse); Render and command buffers are
// recorded.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2 }
    public enum RenderingPath { UsePlayerSettings = -1, Forward = 1 }
    [Flags] public enum DepthTextureMode { None = 0, Depth = 1 }

    public sealed class Camera : Behaviour
    {
        static readonly List<Camera> s_all = new List<Camera>();
        readonly Dictionary<CameraEvent, List<CommandBuffer>> m_buffers = new Dictionary<CameraEvent, List<CommandBuffer>>();

        public Camera() { s_all.Add(this); }

        /// <summary>The first enabled camera tagged "MainCamera", else the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                s_all.RemoveAll(c => c.m_destroyed);
                Camera first = null;
                foreach (var c in s_all)
                {
                    if (!c.isActiveAndEnabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                // Unity returns null when no enabled camera is tagged MainCamera, but this stub
                // falls back to the first enabled camera it finds.
                return first;
            }
        }

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public bool hdr { get; set; }
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public DepthTextureMode depthTextureMode { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

        /// <summary>rect scaled by the target texture's size, or by the screen's.</summary>
        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
        }
        public float aspect { get { var r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; } }
        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (!orthographic) return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
                float w = orthographicSize * aspect;
                return Matrix4x4.Ortho(-w, w, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
            }
        }
        /// <summary>OpenGL convention: the camera looks down -z.</summary>
        public Matrix4x4 worldToCameraMatrix
        {
            get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
        }

        /// <summary>Pixels from the bottom left; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var view = worldToCameraMatrix.MultiplyPoint3x4(p);
            var ndc = projectionMatrix.MultiplyPoint(view);
            var r = pixelRect;
            return new Vector3(r.x + (ndc.x + 1f) * 0.5f * r.width, r.y + (ndc.y + 1f) * 0.5f * r.height, -view.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            var r = pixelRect;
            var proj = projectionMatrix;
            float z = proj.MultiplyPoint(new Vector3(0f, 0f, -s.z)).z;
            var ndc = new Vector3((s.x - r.x) / r.width * 2f - 1f, (s.y - r.y) / r.height * 2f - 1f, z);
            return (proj * worldToCameraMatrix).inverse.MultiplyPoint(ndc);
        }

        public void CopyFrom(Camera other)
        {
            fieldOfView = other.fieldOfView; nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane;
            orthographic = other.orthographic; orthographicSize = other.orthographicSize; hdr = other.hdr;
            targetTexture = other.targetTexture; rect = other.rect; depthTextureMode = other.depthTextureMode;
            clearFlags = other.clearFlags; renderingPath = other.renderingPath; backgroundColor = other.backgroundColor;
            transform.position = other.transform.position; transform.rotation = other.transform.rotation;
        }
        /// <summary>Draws nothing; the camera's scripts get their render messages.</summary>
        public void Render()
        {
            // Unity's Render also sends OnPreCull and runs image effects, but this stub sends only
            // these two messages, and it ignores a missing receiver.
            gameObject.SendMessage("OnPreRender", SendMessageOptions.DontRequireReceiver);
            gameObject.SendMessage("OnPostRender", SendMessageOptions.DontRequireReceiver);
        }
        /// <summary>
        /// The body is empty, so nothing is drawn and no render messages go out, while Unity
        /// renders the camera with the replacement shader.
        /// </summary>
        public void RenderWithShader(Shader shader, string replacementTag) { }
        public void AddCommandBuffer(CameraEvent evt, CommandBuffer buffer)
        {
            List<CommandBuffer> list;
            if (!m_buffers.TryGetValue(evt, out list)) m_buffers[evt] = list = new List<CommandBuffer>();
            list.Add(buffer);
        }
        public void RemoveCommandBuffer(CameraEvent evt, CommandBuffer buffer)
        {
            List<CommandBuffer> list;
            if (m_buffers.TryGetValue(evt, out list)) list.Remove(buffer);
        }
        public CommandBuffer[] GetCommandBuffers(CameraEvent evt)
        {
            List<CommandBuffer> list;
            return m_buffers.TryGetValue(evt, out list) ? list.ToArray() : new CommandBuffer[0];
        }
    }

    public sealed class Light : Behaviour { }

    public class Renderer : Component
    {
        Material[] m_materials = new Material[0];
        public bool enabled { get; set; } = true;
        /// <summary>As Unity: reading gives this renderer its own copies of its materials.</summary>
        public Material material
        {
            get { return materials.Length > 0 ? m_materials[0] : null; }
            set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; }
        }
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_materials.Length; i++)
                    if (m_materials[i] != null && !m_materials[i].m_instance)
                        m_materials[i] = new Material(m_materials[i]) { name = m_materials[i].name + " (Instance)", m_instance = true };
                return (Material[])m_materials.Clone();
            }
            set { m_materials = (Material[])value.Clone(); }
        }
    }
    public sealed class MeshRenderer : Renderer { }
    public sealed class MeshFilter : Component { }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] m_positions = new Vector3[0];
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public int positionCount
        {
            get { return m_positions.Length; }
            set { Array.Resize(ref m_positions, value); }
        }
        public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_positions[index]; }
    }

    public class Collider : Component { }
    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }
    public sealed class MeshCollider : Collider { }
    public sealed class PolygonCollider2D : Behaviour
    {
        public Vector2[] points { get; set; } = new Vector2[0];
    }

    public sealed class AnimationClip : Object
    {
        readonly Dictionary<string, AnimationCurve> m_curves = new Dictionary<string, AnimationCurve>();
        public bool legacy { get; set; }
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { m_curves[Key(relativePath, type, propertyName)] = curve; }
        /// <summary>For the host: the curve SetCurve recorded, or null.</summary>
        public AnimationCurve GetCurve(string relativePath, Type type, string propertyName)
        {
            AnimationCurve c;
            return m_curves.TryGetValue(Key(relativePath, type, propertyName), out c) ? c : null;
        }
        static string Key(string path, Type type, string property) { return path + "|" + (type != null ? type.FullName : "") + "|" + property; }
    }
    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> m_clips = new Dictionary<string, AnimationClip>();
        public void AddClip(AnimationClip clip, string newName) { m_clips[newName] = clip; }
        public AnimationClip GetClip(string name) { AnimationClip c; return m_clips.TryGetValue(name, out c) ? c : null; }
    }
    public sealed class Animator : Behaviour { }

    public sealed class ParticleSystem : Component { }
    public sealed class AudioSource : Behaviour { }
    public sealed class AudioListener : Behaviour { }
    public sealed class Canvas : Behaviour { }
}
