// Stand-in for the Unity engine's player loop: the scene's objects, the life cycle (Awake, Start,
// Update, LateUpdate, OnGUI, OnEnable, OnDisable, OnDestroy), coroutines, Invoke and deferred
// Destroy, run frame by frame on simulated time. Own code; EngineLoop is the call the start and
// the tests use to run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly List<KeyValuePair<float, Object>> _to_destroy = new List<KeyValuePair<float, Object>>();
        static readonly List<Invocation> _invokes = new List<Invocation>();
        static readonly List<Coroutine> _running = new List<Coroutine>();

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
        }

        internal static void Register(GameObject go) { _objects.Add(go); }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return _objects.Where(o => !o._destroyed && !o._is_asset).ToArray();
        }

        // Takes an object and its children out of the scene, as a prefab or a bundle's asset:
        // nothing runs on it and Find does not see it; Instantiate makes live copies.
        public static GameObject MakeAsset(GameObject go)
        {
            go._is_asset = true;
            foreach (Transform child in go.transform._children) MakeAsset(child.gameObject);
            return go;
        }

        // Empties the scene and restarts simulated time.
        public static void Reset()
        {
            foreach (GameObject go in _objects.ToArray()) go._destroyed = true;
            foreach (GameObject go in _objects) foreach (Component c in go._components) c._destroyed = true;
            _objects.Clear();
            _to_destroy.Clear();
            _invokes.Clear();
            _running.Clear();
            Time.time = 0;
            Input.Clear();
        }

        static IEnumerable<Behaviour> LiveBehaviours()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject go in _objects.ToArray())
            {
                if (go._destroyed || go._is_asset || !go.activeInHierarchy) continue;
                foreach (Component c in go._components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b != null && b._awoken) list.Add(b);
                }
            }
            return list;
        }

        static bool Live(Behaviour b) { return !b._destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        // One frame: Start, Update, Invoke, coroutines, LateUpdate, OnGUI, end-of-frame coroutines,
        // then the destroys that came due.
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            Behaviour[] all = LiveBehaviours().ToArray();
            foreach (Behaviour b in all)
            {
                if (Live(b) && !b._started)
                {
                    b._started = true;
                    Call(b, "Start");
                }
            }
            foreach (Behaviour b in all) if (Live(b) && b._started) Call(b, "Update");
            foreach (Invocation inv in _invokes.Where(i => i.time <= Time.time).ToArray())
            {
                _invokes.Remove(inv);
                if (!inv.owner._destroyed) inv.owner.Receive(inv.method, null);
            }
            ResumeCoroutines(false);
            foreach (Behaviour b in all) if (Live(b) && b._started) Call(b, "LateUpdate");
            GUI.BeginFrame();
            foreach (Behaviour b in all) if (Live(b) && b._started) Call(b, "OnGUI");
            Application.EndFrame();
            ResumeCoroutines(true);
            foreach (KeyValuePair<float, Object> d in _to_destroy.Where(d => d.Key <= Time.time).ToArray())
            {
                _to_destroy.Remove(d);
                DestroyNow(d.Value);
            }
            Input.EndFrame();
        }

        public static void RunFor(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 1e-4f) Frame();
        }

        // Runs frames until the condition holds or the real-time limit passes; worker threads run
        // meanwhile. Returns whether the condition held.
        public static bool RunUntil(Func<bool> condition, float real_seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(real_seconds);
            while (!condition())
            {
                if (DateTime.Now > end) return false;
                Frame();
                System.Threading.Thread.Sleep(1);
            }
            return true;
        }

        // A tap at screen point (x, y), origin bottom left: pressed in one frame, released in the next.
        public static void Tap(float x, float y)
        {
            Input.SetMouseButton(true, new Vector3(x, y, 0));
            Frame();
            Input.SetMouseButton(false, new Vector3(x, y, 0));
            Frame();
        }

        internal static void Call(Behaviour b, string method)
        {
            MethodInfo m = MonoBehaviour.FindMethod(b.GetType(), method);
            if (m == null || m.GetParameters().Length != 0) return;
            object result = m.Invoke(b, null);
            if (result is IEnumerator && b is MonoBehaviour) ((MonoBehaviour)b).StartCoroutine((IEnumerator)result);
        }

        // Awake once, then OnEnable, for a component whose object is active in the scene.
        internal static void Wake(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null) return;
            if (!b._awoken)
            {
                b._awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b._destroyed) Call(b, "OnEnable");
        }

        internal static void WakeTree(GameObject go)
        {
            if (!go.activeInHierarchy || go._is_asset) return;
            foreach (Component c in go._components.ToArray()) Wake(c);
            foreach (Transform child in go.transform._children.ToArray()) WakeTree(child.gameObject);
        }

        static void SleepTree(GameObject go)
        {
            if (!go._active_self) return;
            foreach (Component c in go._components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b == null || !b._awoken) continue;
                if (b.enabled) Call(b, "OnDisable");
                MonoBehaviour mb = b as MonoBehaviour;
                if (mb != null) mb.StopAllCoroutines();
            }
            foreach (Transform child in go.transform._children.ToArray()) SleepTree(child.gameObject);
        }

        // Called after an object's activeSelf or parent changed.
        internal static void ActiveChanged(GameObject go, bool was_active)
        {
            if (go._is_asset || was_active == go.activeInHierarchy) return;
            if (go.activeInHierarchy) WakeTree(go);
            else
            {
                bool self = go._active_self;
                go._active_self = true;
                SleepTree(go);
                go._active_self = self;
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            _to_destroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform._children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go._components.ToArray()) DestroyComponent(c, go.activeInHierarchy);
                if (go.transform.parent != null) go.transform.parent._children.Remove(go.transform);
                go._destroyed = true;
                _objects.Remove(go);
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                DestroyComponent(comp, comp.gameObject.activeInHierarchy);
                comp.gameObject._components.Remove(comp);
                return;
            }
            obj._destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b._awoken && active)
            {
                if (b.enabled) Call(b, "OnDisable");
                Call(b, "OnDestroy");
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) mb.StopAllCoroutines();
            c._destroyed = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            _invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time });
        }

        // Runs a coroutine up to its next yield and records what it waits for.
        internal static void Step(Coroutine co)
        {
            if (co._done) return;
            bool more;
            try
            {
                more = co._routine.MoveNext();
            }
            catch (Exception e)
            {
                Finish(co);
                Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
                return;
            }
            if (!more)
            {
                Finish(co);
                return;
            }
            object y = co._routine.Current;
            co._waiting = y;
            if (y is WaitForSeconds) co._resume_time = Time.time + ((WaitForSeconds)y)._seconds;
            if (!_running.Contains(co)) _running.Add(co);
        }

        internal static void Finish(Coroutine co)
        {
            co._done = true;
            _running.Remove(co);
            co._owner._coroutines.Remove(co);
        }

        static void ResumeCoroutines(bool end_of_frame)
        {
            foreach (Coroutine co in _running.ToArray())
            {
                if (co._done) continue;
                if (co._owner._destroyed || !co._owner.gameObject.activeInHierarchy)
                {
                    Finish(co);
                    continue;
                }
                object w = co._waiting;
                bool ready;
                if (w is WaitForEndOfFrame) ready = end_of_frame;
                else if (end_of_frame) ready = false;
                else if (w is WaitForSeconds) ready = Time.time >= co._resume_time;
                else if (w is Coroutine) ready = ((Coroutine)w)._done;
                else if (w is AsyncOperation) ready = ((AsyncOperation)w).isDone;
                else if (w is WWW) ready = ((WWW)w).isDone;
                else ready = true;
                if (ready) Step(co);
            }
        }
    }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// Simulated time advances by a fixed 1/30 s every frame in this stub, whereas Unity's
        /// deltaTime is the measured length of the last frame.
        /// </summary>
        public static float deltaTime = 1f / 30f;
    }

    public static class Input
    {
        static bool _held, _down, _up;
        public static Vector3 mousePosition;

        // What the start sets: the left button pressed or released at a screen point.
        public static void SetMouseButton(bool pressed, Vector3 position)
        {
            mousePosition = position;
            if (pressed && !_held) _down = true;
            if (!pressed && _held) _up = true;
            _held = pressed;
        }

        /// <summary>
        /// This stub tracks only button 0, so the right and middle buttons always read false; Unity
        /// reports buttons 0 to 2.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && _held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && _down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && _up; }

        internal static void EndFrame() { _down = _up = false; }
        internal static void Clear() { _held = _down = _up = false; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 960 by 640 here, while Unity reports the actual window or
        /// display size.
        /// </summary>
        public static int width = 960;
        public static int height = 640;
    }

    public enum RuntimePlatform
    {
        OSXWebPlayer, WindowsWebPlayer, IPhonePlayer, Android, LinuxPlayer
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        /// <summary>
        /// The platform is a fixed, settable value in this stub; in Unity it reports the platform
        /// the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate = -1;
        public static string persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dressingroom");
        static readonly List<string> _captures = new List<string>();

        internal static void Log(string message, LogType type)
        {
            Console.WriteLine(message);
            LogCallback handler = logMessageReceived;
            if (handler != null) handler(message, string.Empty, type);
        }

        /// <summary>
        /// ExternalCall only writes a log line here, whereas a Unity web player calls the named
        /// JavaScript function in the hosting page.
        /// </summary>
        public static void ExternalCall(string functionName, params object[] args)
        {
            Debug.Log("ExternalCall " + functionName + "(" + string.Join(", ", args) + ")");
        }

        // The screen is written when the frame ends; this player draws nothing, so it is the blank frame.
        public static void CaptureScreenshot(string filename) { _captures.Add(filename); }

        internal static void EndFrame()
        {
            foreach (string file in _captures)
            {
                Texture2D frame = new Texture2D(Screen.width, Screen.height);
                frame.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
                try
                {
                    System.IO.File.WriteAllBytes(System.IO.Path.Combine(persistentDataPath, file), frame.EncodeToPNG());
                }
                catch (Exception e)
                {
                    Debug.LogError(e.Message);
                }
            }
            _captures.Clear();
        }
    }

    public enum LogType { Error, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) { Application.Log(message == null ? "Null" : message.ToString(), LogType.Log); }
        public static void LogError(object message) { Application.Log(message == null ? "Null" : message.ToString(), LogType.Error); }
        public static void LogException(Exception e) { Application.Log(e.ToString(), LogType.Exception); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// PlayerPrefs values live only in memory for the life of the process, unlike Unity, which
        /// stores them on disk between runs.
        /// </summary>
        static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return _values.ContainsKey(key); }
        public static void DeleteAll() { _values.Clear(); }
        public static void SetInt(string key, int value) { _values[key] = value; }
        public static void SetFloat(string key, float value) { _values[key] = value; }
        public static int GetInt(string key, int fallback) { object v; return _values.TryGetValue(key, out v) && v is int ? (int)v : fallback; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float fallback) { object v; return _values.TryGetValue(key, out v) && v is float ? (float)v : fallback; }
    }

    public static class QualitySettings
    {
        public static int antiAliasing;
        static int _level;
        public static void SetQualityLevel(int index) { _level = index; }
        public static int GetQualityLevel() { return _level; }
    }

    public class TextAsset : Object
    {
        public byte[] bytes;
    }

    // Resources.Load reads files under root, a path given without its extension.
    public static class Resources
    {
        public static string root = "Resources";

        /// <summary>
        /// Any file whose name matches is returned as a TextAsset holding its raw bytes, whereas
        /// Unity returns an asset of the file's own imported type, such as a texture or a prefab.
        /// </summary>
        public static Object Load(string path)
        {
            string dir = System.IO.Path.GetDirectoryName(System.IO.Path.Combine(root, path));
            if (!System.IO.Directory.Exists(dir)) return null;
            string name = System.IO.Path.GetFileName(path);
            string file = System.IO.Directory.GetFiles(dir).FirstOrDefault(f => System.IO.Path.GetFileNameWithoutExtension(f) == name);
            if (file == null) return null;
            return new TextAsset { name = name, bytes = System.IO.File.ReadAllBytes(file) };
        }

        /// <summary>
        /// The returned operation is already done, while Unity's unloading is asynchronous and
        /// completes over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }

    // Stand-ins for the Android bridge: calls are logged.
    public class AndroidJavaObject
    {
        protected readonly string _name;
        public AndroidJavaObject(string name) { _name = name; }
        /// <summary>
        /// GetStatic builds a T from the joined name string, whereas Unity reads a static field of
        /// the Java class through JNI.
        /// </summary>
        public T GetStatic<T>(string field) { return (T)Activator.CreateInstance(typeof(T), _name + "." + field); }
        /// <summary>
        /// Call only writes a log line in this stub, whereas Unity invokes the Java method through
        /// JNI.
        /// </summary>
        public void Call(string method, params object[] args)
        {
            Debug.Log("Android " + _name + "." + method + "(" + string.Join(", ", args) + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string name) : base(name) { }
    }
}
