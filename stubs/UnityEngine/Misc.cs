// Stand-in for Unity's screen and device facts, physics queries, animation curves and
// assertions: only the members the game's scripts call. Screen size is set by the host; physics
// casts hit nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class SystemInfo
    {
        /// <summary>Stable for this machine: derived from the machine and user names.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                var hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
        public static string graphicsDeviceVersion { get; set; } = "OpenGL ES 3.0"; // settable by the host
        public static bool supportsImageEffects { get { return true; } }
        public static bool supportsRenderTextures { get { return true; } }
    }

    public enum KeyCode { None = 0, Return = 13, Escape = 27 }
    public struct LayerMask { }
    public struct Ray { }
    public struct RaycastHit
    {
        public float distance;
    }

    /// <summary>No physics engine: every cast misses.</summary>
    public static class Physics
    {
        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
    }

    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }

    /// <summary>Keys sorted by time; Evaluate interpolates linearly.</summary>
    public sealed class AnimationCurve
    {
        readonly List<Keyframe> m_keys = new List<Keyframe>();
        public Keyframe[] keys { get { return m_keys.ToArray(); } }
        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < m_keys.Count && m_keys[i].time < key.time) i++;
            if (i < m_keys.Count && m_keys[i].time == key.time) return -1;
            m_keys.Insert(i, key);
            return i;
        }
        public void RemoveKey(int index) { m_keys.RemoveAt(index); }
        public float Evaluate(float time)
        {
            if (m_keys.Count == 0) return 0f;
            if (time <= m_keys[0].time) return m_keys[0].value;
            for (int i = 1; i < m_keys.Count; i++)
                if (time <= m_keys[i].time)
                {
                    Keyframe a = m_keys[i - 1], b = m_keys[i];
                    return Mathf.LerpUnclamped(a.value, b.value, (time - a.time) / (b.time - a.time));
                }
            return m_keys[m_keys.Count - 1].value;
        }
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert { }
}
