// Stand-in for the Unity engine: coroutines, time, input, PlayerPrefs, logging, application,
// scenes and resources, as far as the game calls them. Time and input come from Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal bool done;
    }

    internal static class Coroutines
    {
        sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator root;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object waitFor;
            public float resumeAt;
            public int frame;
            public readonly Coroutine handle = new Coroutine();
        }
        static readonly List<Routine> routines = new List<Routine>();

        internal static void Clear() { routines.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Routine { owner = owner, root = routine };
            r.stack.Push(routine);
            routines.Add(r);
            Advance(r);
            return r.handle;
        }

        static void Advance(Routine r)
        {
            r.frame = Host.FrameCount;
            while (r.stack.Count > 0 && !r.handle.done)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Host.Exceptions.Add(e);
                    Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
                    break;
                }
                if (!more) { r.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { r.stack.Push(nested); continue; }
                r.waitFor = y;
                if (y is WaitForSeconds w) r.resumeAt = Time.time + w.seconds;
                return;
            }
            Finish(r);
        }

        static void Finish(Routine r)
        {
            r.handle.done = true;
            routines.Remove(r);
        }

        static bool Ready(Routine r)
        {
            switch (r.waitFor)
            {
                case WaitForSeconds _: return Time.time >= r.resumeAt - 1e-5f;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
                default: return true;
            }
        }

        /// <summary>Resumes, once a frame after Update, each routine whose wait is over.</summary>
        internal static void Tick()
        {
            foreach (Routine r in routines.ToList())
            {
                if (r.handle.done || r.frame == Host.FrameCount || !Ready(r)) continue;
                Advance(r);
            }
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Routine r in routines.Where(r => r.owner == owner && r.root == routine).ToList()) Finish(r);
        }
        internal static void Stop(MonoBehaviour owner, Coroutine handle)
        {
            foreach (Routine r in routines.Where(r => r.owner == owner && r.handle == handle).ToList()) Finish(r);
        }
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Routine r in routines.Where(r => ReferenceEquals(r.owner, owner)).ToList()) Finish(r);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Reset()
        {
            deltaTime = time = timeSinceLevelLoad = 0;
            timeScale = 1f;
        }
        internal static void Advance(float step)
        {
            deltaTime = step * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary }
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>One finger, set by Host; the mouse follows it as Unity's simulateMouseWithTouches does.</summary>
    public static class Input
    {
        static bool pressed, held, wasHeld;
        static Vector2 pressPosition, position, lastPosition;
        static Touch[] current = new Touch[0];
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        internal static void Reset()
        {
            pressed = held = wasHeld = false;
            position = lastPosition = pressPosition = Vector2.zero;
            current = new Touch[0];
            axes.Clear();
        }
        internal static void Press(Vector2 at) { pressed = true; pressPosition = at; }
        internal static void Lift() { pressed = false; }
        internal static void BeginFrame()
        {
            held = pressed;
            lastPosition = position;
            if (held) position = pressPosition;
            if (!held || !Host.TouchScreen) { current = new Touch[0]; return; }
            TouchPhase phase = !wasHeld ? TouchPhase.Began : position == lastPosition ? TouchPhase.Stationary : TouchPhase.Moved;
            current = new[] { new Touch { position = position, phase = phase } };
        }
        internal static void EndFrame() { wasHeld = held; }

        public static Touch[] touches { get { return current; } }
        public static Vector3 mousePosition { get { return position; } }
        /// <summary>
        /// Only button 0 can ever read as down in this stub, so buttons 1 and 2 always give false.
        /// In Unity they report the right and middle mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }
        /// <summary>
        /// An axis name that was never set gives 0 here, whereas Unity throws an ArgumentException
        /// for an axis that is not set up in the Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are fixed at 1280 by 720 in this stub, while Unity reports the size of
        /// the actual window or display.
        /// </summary>
        public static int width { get; } = 1280;
        public static int height { get; } = 720;
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static T Get<T>(string key, T defaultValue) { return values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Log?.Invoke(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// Errors go through the same path as ordinary messages here, so nothing marks them as
        /// errors, unlike Unity, which logs them at error level.
        /// </summary>
        public static void LogError(object message) { Log(message); }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsEditor, IPhonePlayer, Android, LinuxEditor }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// This property is settable here and defaults to Android, whereas in Unity it is read-only
        /// and reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        /// <summary>
        /// In Unity this property is read-only and reflects the device's real connection. Here it
        /// can be set, and it starts as reachable over a local network.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        internal static void Reset()
        {
            platform = RuntimePlatform.Android;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
        public static AsyncOperation LoadLevelAsync(int index) { return SceneManagement.SceneManager.LoadSceneAsync(index); }
        /// <summary>Recorded in Host.OpenedUrls: there is no browser.</summary>
        public static void OpenURL(string url) { Host.OpenedUrls.Add(url); }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal object scene;
        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>What Host registered for the path, else a blank placeholder named after it.</summary>
        public static Object Load(string path) { return Host.Resource(path, typeof(Object)); }
        /// <summary>
        /// As with Load, a path with nothing registered gives a placeholder here, while Unity
        /// returns null.
        /// </summary>
        public static T Load<T>(string path) where T : Object { return (T)Host.Resource(path, typeof(T)); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads on the next frame, as Unity does.</summary>
        public static void LoadScene(int sceneBuildIndex) { Request(sceneBuildIndex); }
        public static void LoadScene(string sceneName) { Request(sceneName); }
        static void Request(object scene)
        {
            if (!Host.HasScene(scene))
            {
                Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Host.RequestScene(scene);
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Async(sceneBuildIndex); }
        static AsyncOperation Async(object scene)
        {
            var op = new AsyncOperation { scene = scene };
            if (Host.HasScene(scene)) Host.sceneLoads.Add(op);
            else Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings");
            return op;
        }
    }
}
