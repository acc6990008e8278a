// Stand-in for the Unity engine: the player loop. Host is the small API that the start and the
// tests use in the engine's place: build objects and scenes, register resources, touch, and run
// frames with a fixed step. Unity's order is kept: Awake and OnEnable when a component comes alive,
// Start before its first Update, coroutines after Update, Destroy at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the game's components without the engine. Objects register here, and during a Build or
    /// a scene load their Awake and OnEnable wait in deferred until the whole tree exists. Each
    /// Frame loads a requested scene and advances input and time by FrameTime. It then calls Start,
    /// Update, finished scene loads, due timed calls, coroutines and LateUpdate on running
    /// behaviours, and finally destroys what was queued. Prefabs and clones are built as assets,
    /// which LiveObjects and IsRunning leave out, and Clone copies fields by reflection, remapping
    /// references into the copied tree.
    /// </summary>
    public static class Host
    {
        internal static bool buildingAssets;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<KeyValuePair<float, Action>> later = new List<KeyValuePair<float, Action>>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<int, string> sceneNames = new Dictionary<int, string>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        internal static readonly List<AsyncOperation> sceneLoads = new List<AsyncOperation>();
        static List<GameObject> deferred;
        static object pendingScene;

        /// <summary>Seconds a frame lasts before Time.timeScale.</summary>
        public static float FrameTime = 0.02f;
        public static int FrameCount { get; private set; }
        public static int SceneIndex { get; private set; } = -1;
        public static string SceneName { get; private set; } = "";
        /// <summary>Exceptions thrown by the game's callbacks; Unity logs them and goes on.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>Where Debug writes; null keeps the log quiet.</summary>
        public static Action<string> Log = Console.WriteLine;
        public static readonly List<string> OpenedUrls = new List<string>();
        /// <summary>Stand-ins of outside services clear their state here on Reset.</summary>
        internal static event Action Resetting;

        /// <summary>Ends every object, scene, resource, pref and input of an earlier run.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); later.Clear(); toDestroy.Clear(); resources.Clear(); sceneNames.Clear();
            sceneBuilders.Clear(); sceneLoads.Clear(); Exceptions.Clear(); OpenedUrls.Clear();
            Coroutines.Clear();
            deferred = null; pendingScene = null; buildingAssets = false;
            FrameCount = 0; SceneIndex = -1; SceneName = "";
            Time.Reset(); Input.Reset(); PlayerPrefs.DeleteAll(); Random.InitState(0);
            Application.Reset();
            Resetting?.Invoke();
        }

        // ---- scenes, assets and resources ----

        public static void RegisterScene(int index, string name, Action build)
        {
            sceneNames[index] = name;
            sceneBuilders[name] = build;
        }

        /// <summary>Replaces the scene's objects by what the scene registered under that index or name holds.</summary>
        public static void LoadScene(object indexOrName)
        {
            string name = indexOrName is int i ? (sceneNames.TryGetValue(i, out string n) ? n : null) : indexOrName as string;
            if (name == null || !sceneBuilders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + indexOrName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in LiveObjects().Where(g => g.transform.parent == null && !g.dontDestroyOnLoad).ToList()) DestroyNow(go);
            SceneName = name;
            SceneIndex = sceneNames.FirstOrDefault(p => p.Value == name).Key;
            Time.timeSinceLevelLoad = 0;
            Build(sceneBuilders[name]);
        }
        internal static void RequestScene(object indexOrName) { pendingScene = indexOrName; }
        internal static bool HasScene(object indexOrName)
        {
            return indexOrName is int i ? sceneNames.ContainsKey(i) : sceneBuilders.ContainsKey((string)indexOrName);
        }

        /// <summary>Runs build as a scene load does: Awake and OnEnable come once every object is set up.</summary>
        public static void Build(Action build)
        {
            bool outer = deferred == null;
            if (outer) deferred = new List<GameObject>();
            try { build(); }
            finally
            {
                if (outer)
                {
                    List<GameObject> created = deferred;
                    deferred = null;
                    foreach (GameObject go in created.Distinct()) if (IsRunning(go)) Activate(go, false);
                }
            }
        }

        /// <summary>A prefab: an object that lives outside the scene until it is instantiated.</summary>
        public static GameObject Asset(string name, Transform parent = null)
        {
            buildingAssets = true;
            try { var go = new GameObject(name); go.transform.SetParent(parent, false); return go; }
            finally { buildingAssets = false; }
        }

        public static void RegisterResource(string path, Object asset) { resources[path] = asset; }
        internal static Object Resource(string path, Type type)
        {
            if (resources.TryGetValue(path, out Object found) && type.IsInstanceOfType(found)) return found;
            if (found != null && type == typeof(Object)) return found;
            // A blank placeholder named after the path, kept so the same path gives the same asset.
            string key = path + "#" + type.Name;
            if (resources.TryGetValue(key, out found)) return found;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            // Where Unity's Resources.Load gives null for a path with nothing registered, this
            // returns a blank: an empty asset GameObject for GameObject or Object, else a new
            // instance of the requested type.
            Object blank = type == typeof(Object) || type == typeof(GameObject) ? Asset(name) : (Object)Activator.CreateInstance(type);
            blank.name = name;
            resources[key] = blank;
            return blank;
        }

        // ---- input ----

        /// <summary>False for a device with a mouse and no touch screen: a press holds the mouse button
        /// and Input.touches stays empty.</summary>
        public static bool TouchScreen = true;
        /// <summary>Touches (or presses the mouse on) the point of the world that Camera.main shows there.</summary>
        public static void TouchWorld(Vector3 worldPosition) { Input.Press(Camera.main.WorldToScreenPoint(worldPosition)); }
        public static void Release() { Input.Lift(); }
        public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }

        // ---- frames ----

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }
        public static void Seconds(float seconds)
        {
            float end = Time.time + seconds * Time.timeScale;
            while (Time.time < end - 1e-5f) Frame();
        }
        /// <summary>Runs frames until the condition holds; false if maxFrames pass first.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 10000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        static void Frame()
        {
            FrameCount++;
            if (pendingScene != null)
            {
                object scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
            Input.BeginFrame();
            Time.Advance(FrameTime);
            // Only Start, Update and LateUpdate run each frame here. Unlike Unity's player loop,
            // no FixedUpdate, physics step or collision message is called, so the host dispatches
            // those itself.
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started || !mb.awoken || !mb.enabled || !IsRunning(mb.gameObject) || mb.destroyed) continue;
                mb.started = true;
                if (Call(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
            }
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && mb.enabled && !mb.destroyed && IsRunning(mb.gameObject)) Call(mb, "Update");
            // An asynchronous load finishes on the first frame that allows activation, with no
            // loading time, and the scene itself swaps at the start of the next Frame.
            foreach (AsyncOperation op in sceneLoads.ToList())
            {
                if (!op.allowSceneActivation) continue;
                sceneLoads.Remove(op);
                op.isDone = true;
                pendingScene = op.scene;
            }
            foreach (var due in later.Where(p => p.Key <= Time.time).ToList())
            {
                later.Remove(due);
                due.Value();
            }
            Coroutines.Tick();
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && mb.enabled && !mb.destroyed && IsRunning(mb.gameObject)) Call(mb, "LateUpdate");
            foreach (Object o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            Input.EndFrame();
        }

        // ---- the object registry and lifecycle ----

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            deferred?.Add(go);
        }
        internal static IEnumerable<GameObject> LiveObjects()
        {
            return objects.Where(g => !g.destroyed && !g.transform.root.gameObject.isAsset).ToList();
        }
        static List<MonoBehaviour> Behaviours()
        {
            return LiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }
        internal static bool IsRunning(GameObject go)
        {
            return go.activeInHierarchy && !go.transform.root.gameObject.isAsset;
        }

        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour mb) || !IsRunning(c.gameObject)) return;
            if (deferred != null) { if (!deferred.Contains(c.gameObject)) deferred.Add(c.gameObject); return; }
            Awake(mb);
            if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable");
        }
        static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Call(mb, "Awake");
        }
        static void Activate(GameObject go, bool recurse)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!IsRunning(go)) return;
                Awake(mb);
                if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable");
            }
            if (recurse)
                foreach (Transform child in go.transform)
                    if (child.gameObject.activeSelf) Activate(child.gameObject, true);
        }
        static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.enabled && mb.awoken) Call(mb, "OnDisable");
                Coroutines.StopAll(mb);
            }
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }
        internal static void ActiveChanged(GameObject go, bool running)
        {
            if (deferred != null) { if (running && !deferred.Contains(go)) deferred.Add(go); return; }
            if (running) Activate(go, true); else Deactivate(go);
        }
        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            if (!(b is MonoBehaviour mb) || deferred != null) return;
            if (enabled) { Awake(mb); Call(mb, "OnEnable"); }
            else if (mb.awoken) Call(mb, "OnDisable");
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null)) return;
            if (delay > 0) later.Add(new KeyValuePair<float, Action>(Time.time + delay, () => DestroyNow(obj)));
            else if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
        }
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (IsRunning(go)) Deactivate(go);
                DestroyTree(go);
                go.transform.SetParent(null, true);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.enabled && mb.awoken && IsRunning(mb.gameObject)) Call(mb, "OnDisable");
                    Coroutines.StopAll(mb);
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }
        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour mb && mb.awoken) { Coroutines.StopAll(mb); Call(mb, "OnDestroy"); }
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        /// <summary>Runs action as a service's answer arrives, with the frame's timed calls (after
        /// Update): in the same frame when asked from Start or Update, else in the next one.</summary>
        internal static void Later(Action action)
        {
            later.Add(new KeyValuePair<float, Action>(Time.time, () =>
            {
                try { action(); }
                catch (Exception e) { Exceptions.Add(e); Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
            }));
        }

        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        /// <summary>Calls a message method (Start, Update, OnCollisionEnter...) if the component has one.</summary>
        public static object Call(Component target, string method, params object[] args)
        {
            Type type = target.GetType();
            string key = type.FullName + "." + method + "/" + args.Length;
            if (!methods.TryGetValue(key, out MethodInfo info))
            {
                for (Type t = type; t != null && info == null; t = t.BaseType)
                    info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
                methods[key] = info;
            }
            if (info == null) return null;
            try { return info.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                Exceptions.Add(e.InnerException);
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
                return null;
            }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is Component comp ? comp.gameObject : original as GameObject;
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType());
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            bool wasBuildingAssets = buildingAssets;
            buildingAssets = true; // built outside the scene, then brought in as a whole
            GameObject clone;
            try { clone = CloneTree(source, map); }
            finally { buildingAssets = wasBuildingAssets; }
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
            clone.name = source.name + "(Clone)";
            bool active = clone.activeSelf_;
            clone.activeSelf_ = false;
            foreach (GameObject go in map.Values.OfType<GameObject>()) go.isAsset = false;
            if (parent != null) clone.transform.SetParent(parent, position.HasValue);
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            clone.activeSelf_ = active;
            if (IsRunning(clone) && deferred == null) Activate(clone, true);
            return original is Component ? map[original] : clone;
        }
        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag };
            go.activeSelf_ = source.activeSelf_;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.owner = go;
                if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform)
            {
                GameObject childClone = CloneTree(child.gameObject, map);
                childClone.transform.SetParent(go.transform, false);
            }
            return go;
        }
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            bool engineType = from.GetType().Assembly == typeof(Host).Assembly;
            for (Type t = from.GetType(); t != typeof(Object) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), true);
                    if (!engineType && !serialized) continue;
                    if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() != typeof(List<>)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Any other reference, such as an instance of a [Serializable] class, is shared
            // between the original and the clone, whereas Unity's Instantiate gives the clone its
            // own copy of such a field.
            return value;
        }
    }
}
