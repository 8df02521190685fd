// Stand-in for the Unity engine: the host's side (frame loop, messages, scenes, input, time) and the static engine services.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What Unity itself does: the host sets the screen, resources and scenes, steps frames and feeds the mouse.</summary>
    public static class UnityHost
    {
        static List<Object> objects = new List<Object>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static (int index, bool additive)? pendingLoad;
        internal static bool[] buttons = new bool[3], down = new bool[3], up = new bool[3], held = new bool[3];
        static GameObject mouseTarget;

        public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static readonly List<string> Log = new List<string>();
        public static readonly List<string> OpenedUrls = new List<string>();
        public static int ActiveScene { get; private set; } = -1;
        public static int SceneCount => scenes.Count == 0 ? 0 : scenes.Keys.Max() + 1;

        /// <summary>Forgets every object, scene, coroutine, input and time value.</summary>
        public static void Reset()
        {
            foreach (var o in objects) o.destroyed = true;
            objects = new List<Object>();
            coroutines = new List<Coroutine>();
            invokes.Clear(); destroyQueue.Clear(); scenes.Clear(); Log.Clear(); OpenedUrls.Clear();
            pendingLoad = null; ActiveScene = -1; mouseTarget = null;
            buttons = new bool[3]; down = new bool[3]; up = new bool[3]; held = new bool[3];
            Time.time = Time.deltaTime = Time.timeSinceLevelLoad = 0; Time.frameCount = 0;
            Input.mousePosition = Vector3.zero;
            Screen.width = 1024; Screen.height = 768; Screen.dpi = 160; Screen.orientation = ScreenOrientation.Unknown;
            Application.platform = RuntimePlatform.Android; Application.targetFrameRate = -1;
            ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
            Random.InitState(1);
        }

        public static void SetScreen(int width, int height, float dpi = 160) { Screen.width = width; Screen.height = height; Screen.dpi = dpi; }
        public static void AddScene(int buildIndex, Action build) => scenes[buildIndex] = build;
        public static void SetMouse(Vector2 position, bool button0) { Input.mousePosition = position; buttons[0] = button0; }
        public static void SetMouseButton(int button, bool pressed) => buttons[button] = pressed;

        /// <summary>Loads a scene at once, as the first scene of a started game is loaded.</summary>
        public static void LoadScene(int buildIndex, bool additive = false)
        {
            if (!additive)
            {
                foreach (var go in AllObjects<GameObject>().Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(go);
                Time.timeSinceLevelLoad = 0;
                ActiveScene = buildIndex;
            }
            scenes[buildIndex]();
        }
        internal static void RequestLoad(int index, bool additive) => pendingLoad = (index, additive);

        /// <summary>Sends OnApplicationPause to every active behaviour.</summary>
        public static void Pause(bool paused)
        {
            foreach (var mb in Behaviours()) Send(mb, "OnApplicationPause", paused);
        }

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Step(float dt = 1f / 60f)
        {
            Time.frameCount++;
            Time.time += dt; Time.deltaTime = dt; Time.timeSinceLevelLoad += dt;
            for (int i = 0; i < 3; i++) { down[i] = buttons[i] && !held[i]; up[i] = !buttons[i] && held[i]; held[i] = buttons[i]; }
            MouseMessages();
            foreach (var mb in Behaviours()) if (!mb.started && Live(mb)) { mb.started = true; Send(mb, "Start"); }
            foreach (var mb in Behaviours()) if (mb.started && Live(mb)) Send(mb, "Update");
            foreach (var inv in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(inv);
                if (inv.owner) Send(inv.owner, inv.method);
            }
            foreach (var c in coroutines.ToList())
                if (!c.endOfFrame && c.waitFor == null && Time.frameCount >= c.resumeFrame && Time.time >= c.resumeTime) Resume(c);
            foreach (var a in AllObjects<Animation>().ToList()) if (a.gameObject.activeInHierarchy) a.Advance(dt);
            foreach (var s in AllObjects<AudioSource>().ToList()) s.Advance(dt);
            foreach (var mb in Behaviours()) if (mb.started && Live(mb)) Send(mb, "LateUpdate");
            foreach (var c in coroutines.ToList()) if (c.endOfFrame) { c.endOfFrame = false; Resume(c); }
            foreach (var d in destroyQueue.Where(d => d.time <= Time.time).ToList()) { destroyQueue.Remove(d); DestroyNow(d.obj); }
            if (pendingLoad is var (index, additive)) { pendingLoad = null; LoadScene(index, additive); }
        }

        public static void Steps(int count, float dt = 1f / 60f) { for (int i = 0; i < count; i++) Step(dt); }

        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        static List<MonoBehaviour> Behaviours() => AllObjects<MonoBehaviour>().Where(Live).ToList();
        internal static IEnumerable<T> AllObjects<T>() where T : Object => objects.OfType<T>().Where(o => !o.destroyed);
        internal static void Register(Object o) => objects.Add(o);

        static void MouseMessages()
        {
            // Only OnMouseDown, OnMouseUp and OnMouseUpAsButton are sent, and only for button 0,
            // while Unity also sends OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseDrag.
            if (!down[0] && !up[0]) return;
            var cam = Camera.main;
            GameObject hit = null;
            if (cam)
            {
                var ray = cam.ScreenPointToRay(Input.mousePosition);
                float best = float.PositiveInfinity;
                foreach (var col in AllObjects<Collider>())
                    if (col.enabled && col.gameObject.activeInHierarchy && col.Raycast(ray, out var h, float.PositiveInfinity) && h.distance < best)
                    { best = h.distance; hit = col.gameObject; }
            }
            if (down[0] && hit) { mouseTarget = hit; SendToObject(hit, "OnMouseDown"); }
            if (up[0] && mouseTarget)
            {
                var target = mouseTarget;
                mouseTarget = null;
                SendToObject(target, "OnMouseUp");
                if (hit == target) SendToObject(target, "OnMouseUpAsButton");
            }
        }

        static void SendToObject(GameObject go, string message)
        {
            foreach (var mb in go.GetComponents<MonoBehaviour>()) if (Live(mb)) Send(mb, message);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message on a behaviour; like Unity, an exception is logged and the frame goes on.</summary>
        internal static void Send(MonoBehaviour mb, string name, params object[] args)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return;
            try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException?.ToString()); }
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabled && !mb.destroyed) Send(mb, "OnEnable");
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.enabled) Wake(mb); else Send(mb, "OnDisable");
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>(true).ToList())
            {
                if (!mb.gameObject.activeSelf || mb.destroyed) continue;
                if (now && mb.gameObject.activeInHierarchy) Wake(mb);
                else if (!now && mb.enabled) Send(mb, "OnDisable");
            }
        }

        internal static void QueueDestroy(Object o, float delay = 0) => destroyQueue.Add((o, Time.time + delay));

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) if (!(c is Transform)) DestroyNow(c);
                go.transform.parent?.children.Remove(go.transform);
                go.transform.destroyed = true;
            }
            else if (o is Component c)
            {
                if (c is Transform) return;
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                    Send(mb, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
            objects.Remove(o);
        }

        // ---- coroutines and Invoke
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            Resume(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            if (c.done) return;
            if (!c.owner || !c.owner.gameObject.activeInHierarchy) { Finish(c); return; }
            while (c.stack.Count > 0)
            {
                var e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogError(ex.ToString()); Finish(c); return; }
                if (!more) { c.stack.Pop(); continue; }
                c.resumeFrame = Time.frameCount + 1;
                c.resumeTime = 0;
                switch (e.Current)
                {
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    case WaitForSeconds w: c.resumeTime = Time.time + w.seconds; return;
                    case WaitForEndOfFrame _: c.endOfFrame = true; return;
                    case Coroutine other when !other.done: c.waitFor = other; return;
                    default: return;
                }
            }
            Finish(c);
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
            foreach (var w in coroutines.Where(w => w.waitFor == c).ToList()) { w.waitFor = null; Resume(w); }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, Time.time + delay));

        // ---- serialized defaults and copies
        /// <summary>Fills null serialized fields the way Unity's serializer leaves them: fresh [Serializable] objects, empty arrays, lists and strings.</summary>
        internal static void FillSerialized(object target, int depth = 0)
        {
            if (depth > 7) return;
            for (var t = target.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    var ft = f.FieldType;
                    if (ft.IsValueType || f.GetValue(target) != null) continue;
                    // Only [Serializable] classes from the assembly that holds Object get a fresh
                    // instance, so a null field of a serializable class from another assembly
                    // stays null, while Unity's serializer fills those as well.
                    if (ft == typeof(string)) f.SetValue(target, "");
                    else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
                    else if (ft.Assembly == typeof(Object).Assembly && !typeof(Object).IsAssignableFrom(ft) && ft.IsSerializable && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        var v = Activator.CreateInstance(ft);
                        FillSerialized(v, depth + 1);
                        f.SetValue(target, v);
                    }
                }
        }

        internal static Object Clone(Object original)
        {
            if (original is GameObject go)
            {
                var map = new Dictionary<object, object>();
                var copy = CopyTree(go, null, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
                copy.transform.position = go.transform.position;
                copy.transform.rotation = go.transform.rotation;
                copy.transform.localScale = go.transform.lossyScale;
                copy.name = go.name + "(Clone)";
                foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform))) if (c is ICloneHook h) h.Cloned(map);
                if (copy.activeInHierarchy) foreach (var mb in copy.GetComponentsInChildren<MonoBehaviour>()) ComponentAdded(mb);
                return copy;
            }
            if (original is Component comp) return ((GameObject)Clone(comp.gameObject)).GetComponent(comp.GetType());
            // Only game objects and components can be copied here, while Unity's Instantiate also
            // copies other object types such as scriptable objects and materials.
            throw new NotSupportedException("Instantiate copies GameObjects and components");
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            copy.SetActiveSilently(src.activeSelf);
            map[src] = copy; map[src.transform] = copy.transform;
            if (parent != null) { parent.children.Add(copy.transform); copy.transform.SetParentSilently(parent); }
            copy.transform.localPosition = src.transform.localPosition;
            copy.transform.localRotation = src.transform.localRotation;
            copy.transform.localScale = src.transform.localScale;
            foreach (var c in src.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType());
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in src.transform.children) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static readonly HashSet<string> engineFields = new HashSet<string> { "destroyed", "awoken", "started", "<gameObject>k__BackingField" };
        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (engineFields.Contains(f.Name) || f.IsInitOnly || f.IsNotSerialized) continue;
                    var v = f.GetValue(src);
                    if (v != null && map.TryGetValue(v, out var mapped)) v = mapped;
                    else if (v is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
                    {
                        var na = (Array)arr.Clone();
                        for (int i = 0; i < na.Length; i++) { var e = na.GetValue(i); if (e != null && map.TryGetValue(e, out var me)) na.SetValue(me, i); }
                        v = na;
                    }
                    f.SetValue(dst, v);
                }
        }
    }

    /// <summary>A component that must copy more than its fields when its object is instantiated.</summary>
    internal interface ICloneHook { void Cloned(Dictionary<object, object> map); }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Returns the last frame's delta unchanged, while Unity smooths it over several frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButton(int button) => UnityHost.held[button];
        public static bool GetMouseButtonDown(int button) => UnityHost.down[button];
        public static bool GetMouseButtonUp(int button) => UnityHost.up[button];
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }

    public static class Screen
    {
        public static int width { get; internal set; } = 1024;
        public static int height { get; internal set; } = 768;
        public static float dpi { get; internal set; } = 160;
        public static ScreenOrientation orientation { get; set; }
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }


    /// <summary>
    /// This stub has none of the members of Unity's AsyncOperation, such as isDone, progress or
    /// allowSceneActivation.
    /// </summary>
    public class AsyncOperation : YieldInstruction { }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Settable and Android unless the host changes it, while Unity's platform is read-only and
        /// reports the platform the game actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static int levelCount => UnityHost.SceneCount;
        /// <summary>
        /// The URL is only recorded in the host's list, while Unity opens it in the system browser
        /// or handler.
        /// </summary>
        public static void OpenURL(string url) => UnityHost.OpenedUrls.Add(url);
        public static AsyncOperation LoadLevelAdditiveAsync(int index)
        {
            UnityHost.RequestLoad(index, true);
            return new AsyncOperation();
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go into the host's Log list with a level prefix, while Unity writes them to its
        /// console and log file.
        /// </summary>
        public static void Log(object message) => UnityHost.Log.Add("Log: " + message);
        public static void LogWarning(object message) => UnityHost.Log.Add("Warning: " + message);
        public static void LogError(object message) => UnityHost.Log.Add("Error: " + message);
        /// <summary>
        /// Only records an entry, while Unity pauses the editor.
        /// </summary>
        public static void Break() => UnityHost.Log.Add("Break");
    }

    public static class Resources
    {
        /// <summary>path has no extension: a .png gives a Texture2D, a .wav an AudioClip; null when there is none.</summary>
        public static Object Load(string path)
        {
            var full = Path.Combine(UnityHost.ResourcesFolder, path);
            // Only a .png or a .wav file under the host's folder can be found here, while Unity
            // loads any imported asset type from every Resources folder of the project.
            if (File.Exists(full + ".png")) return Texture2D.FromPng(Path.GetFileName(path), File.ReadAllBytes(full + ".png"));
            if (File.Exists(full + ".wav")) return AudioClip.FromWav(Path.GetFileName(path), File.ReadAllBytes(full + ".wav"));
            return null;
        }
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }
}

namespace UnityEngine.SceneManagement
{
    using System.Linq;

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        /// <summary>
        /// Returns every live root object, including those kept with DontDestroyOnLoad and those
        /// from additive loads, while Unity returns only the roots of this scene and moves kept
        /// objects into a separate scene.
        /// </summary>
        public GameObject[] GetRootGameObjects() => UnityHost.AllObjects<GameObject>().Where(g => g.transform.parent == null).ToArray();
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => UnityHost.RequestLoad(sceneBuildIndex, false);
        public static Scene GetActiveScene() => new Scene { buildIndex = UnityHost.ActiveScene };
    }
}
