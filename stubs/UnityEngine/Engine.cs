// Stand-in for the Unity player loop. The host (the example program or a test) builds the scene in
// code, registers the builders of the scenes SceneManager.LoadScene loads, and steps frames:
// Start before a behaviour's first Update, Update, coroutines, LateUpdate, then the destroys that
// fall due. Also here: Coroutine and the yield instructions, Time, SceneManager, Debug,
// Application and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> s_roots = new List<GameObject>();
        static readonly List<Behaviour> s_behaviours = new List<Behaviour>();
        static readonly List<KeyValuePair<Object, float>> s_destroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static string s_pendingScene;
        static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

        /// <summary>Exceptions thrown by scripts' messages and coroutines; Unity logs them and runs on.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static void RegisterScene(string name, Action build) { s_scenes[name] = build; }

        /// <summary>Runs one frame.</summary>
        public static void Step(float deltaTime = 1f / 30f)
        {
            Time.Advance(deltaTime);
            if (s_pendingScene != null)
            {
                var name = s_pendingScene;
                s_pendingScene = null;
                LoadSceneNow(name);
            }
            foreach (var b in Live())
            {
                var mb = b as MonoBehaviour;
                if (mb != null && !mb.m_started && mb.isActiveAndEnabled)
                {
                    mb.m_started = true;
                    Call(mb, "Start");
                }
            }
            foreach (var b in Live())
                if (b is MonoBehaviour && ((MonoBehaviour)b).m_started && b.isActiveAndEnabled && !b.m_destroyed) Call(b, "Update");
            foreach (var co in s_coroutines.ToArray()) co.Resume();
            foreach (var b in Live())
                if (b is MonoBehaviour && ((MonoBehaviour)b).m_started && b.isActiveAndEnabled && !b.m_destroyed) Call(b, "LateUpdate");
            foreach (var d in s_destroy.ToArray())
            {
                if (d.Value > Time.time) continue;
                s_destroy.Remove(d);
                Object.DestroyImmediate(d.Key);
            }
        }

        /// <summary>Runs frames until the condition holds; false if it does not within the time.</summary>
        public static bool StepUntil(Func<bool> condition, float timeoutSeconds = 10f)
        {
            var end = DateTime.UtcNow.AddSeconds(timeoutSeconds);
            while (!condition())
            {
                if (DateTime.UtcNow > end) return false;
                Step();
                System.Threading.Thread.Sleep(1);
            }
            return true;
        }

        /// <summary>Loads an empty scene at once: the objects not kept by DontDestroyOnLoad go, as
        /// do pending destroys, scene loads and the exceptions recorded.</summary>
        public static void Reset()
        {
            foreach (var go in s_roots.ToArray())
                if (!go.m_dontDestroy) Object.DestroyImmediate(go);
            s_destroy.Clear();
            s_pendingScene = null;
            Exceptions.Clear();
        }

        public static IEnumerable<GameObject> Roots() { return s_roots.ToArray(); }
        internal static void AddRoot(GameObject go) { if (!s_roots.Contains(go)) s_roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { s_roots.Remove(go); }
        internal static int RootIndex(GameObject go) { return s_roots.IndexOf(go); }
        internal static void Track(Behaviour b) { if (!s_behaviours.Contains(b)) s_behaviours.Add(b); }
        internal static void ScheduleDestroy(Object o, float t) { s_destroy.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }
        internal static void RequestScene(string name) { s_pendingScene = name; }

        static List<Behaviour> Live()
        {
            s_behaviours.RemoveAll(b => b.m_destroyed);
            return new List<Behaviour>(s_behaviours);
        }

        static void LoadSceneNow(string name)
        {
            Action build;
            if (!s_scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (var go in s_roots.ToArray())
                if (!go.m_dontDestroy) Object.DestroyImmediate(go);
            SceneManagement.SceneManager.s_active = name;
            build();
        }

        /// <summary>Calls a script message (Awake, Start, Update...) if the behaviour declares it.</summary>
        internal static void Call(Component c, string method)
        {
            var type = c.GetType();
            var key = type.AssemblyQualifiedName + ":" + method;
            MethodInfo m;
            if (!s_methods.TryGetValue(key, out m))
            {
                for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                s_methods[key] = m;
            }
            if (m == null) return;
            try
            {
                var r = m.Invoke(c, null);
                // Start may be a coroutine.
                if (r is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }
        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// This is always true here, so an operation counts as finished at once; in Unity, isDone
        /// turns true only when the operation completes.
        /// </summary>
        public virtual bool isDone { get { return true; } }
        public virtual float progress { get { return isDone ? 1f : 0f; } }
        /// <summary>
        /// The value is stored but ignored: setting it to false does not hold a load back, as it
        /// does in Unity.
        /// </summary>
        public bool allowSceneActivation { get; set; }
    }

    /// <summary>A running coroutine: a stack of enumerators, the top one waiting on what it yielded.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour m_owner;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        object m_waiting;
        int m_waitFrame;
        float m_waitTime;
        internal bool m_done;
        internal IEnumerator Routine { get; private set; }

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            Routine = routine;
            m_stack.Push(routine);
        }

        internal void Run()
        {
            Engine.s_coroutines.Add(this);
            Advance();
        }
        internal void Stop()
        {
            m_done = true;
            Engine.s_coroutines.Remove(this);
        }
        internal void Resume()
        {
            if (m_done || !Ready()) return;
            Advance();
        }
        bool Ready()
        {
            if (Time.frameCount <= m_waitFrame) return false;
            var ws = m_waiting as WaitForSeconds;
            if (ws != null) return Time.time >= m_waitTime + ws.m_Seconds;
            var co = m_waiting as Coroutine;
            if (co != null) return co.m_done;
            var ci = m_waiting as CustomYieldInstruction;
            if (ci != null) return !ci.keepWaiting;
            var ao = m_waiting as AsyncOperation;
            if (ao != null) return ao.isDone;
            // WaitForEndOfFrame, null and any other value all land here, so the coroutine resumes
            // in the next frame's pass after Update, while Unity resumes WaitForEndOfFrame at the
            // end of the same frame.
            return true;
        }
        void Advance()
        {
            while (!m_done)
            {
                var top = m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Stop(); m_owner.m_coroutines.Remove(this); Engine.Report(e); return; }
                if (!moved)
                {
                    m_stack.Pop();
                    if (m_stack.Count == 0) { Stop(); m_owner.m_coroutines.Remove(this); return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator && !(y is CustomYieldInstruction))
                {
                    m_stack.Push((IEnumerator)y);
                    continue;
                }
                m_waiting = y;
                m_waitFrame = Time.frameCount;
                m_waitTime = Time.time;
                return;
            }
        }
    }

    public static class Time
    {
        static readonly System.Diagnostics.Stopwatch s_clock = System.Diagnostics.Stopwatch.StartNew();
        public static float deltaTime { get; private set; }
        /// <summary>
        /// This returns the scaled delta, while Unity's value ignores timeScale.
        /// </summary>
        public static float unscaledDeltaTime { get { return deltaTime; } }
        public static float time { get; private set; }
        /// <summary>
        /// This returns the scaled time, while Unity's value ignores timeScale.
        /// </summary>
        public static float unscaledTime { get { return time; } }
        /// <summary>
        /// This counts from the first Step and is never reset, while Unity's value restarts at each
        /// scene load.
        /// </summary>
        public static float timeSinceLevelLoad { get { return time; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup { get { return (float)s_clock.Elapsed.TotalSeconds; } }
        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            time += deltaTime;
            frameCount++;
        }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        static void Write(LogType type, string text)
        {
            Console.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
            Application.CallLog(text, type);
        }
        public static void Log(object message) { Write(LogType.Log, message == null ? "Null" : message.ToString()); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write(LogType.Error, message == null ? "Null" : message.ToString()); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception e) { Write(LogType.Exception, e.ToString()); }
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, "Assertion failed: " + message); }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void CallLog(string text, LogType type) { var cb = logMessageReceived; if (cb != null) cb(text, "", type); }

        // Set by the host; by default under the working folder.
        public static string dataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        public static string streamingAssetsPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Assets", "StreamingAssets");
        public static string persistentDataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
        public static string temporaryCachePath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "TemporaryCache");
        /// <summary>
        /// This is settable and defaults to Android, while Unity's is read-only and reports the
        /// platform the game runs on.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static string version { get; set; } = "1.0.0";
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// The body is empty, so the host keeps running, unlike Unity's player, which quits.
        /// </summary>
        public static void Quit() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }
    public struct Scene
    {
        public string name { get; internal set; }
    }
    public static class SceneManager
    {
        internal static string s_active = "";
        /// <summary>Loads on the next frame, as Unity does.</summary>
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
        /// <summary>
        /// The mode is ignored, so an Additive load still destroys the current scene's objects,
        /// while Unity keeps them.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.RequestScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = s_active }; }
    }
}
