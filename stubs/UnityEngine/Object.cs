// Stand-in for the Unity engine's object model: Object with Unity's null rules, GameObject,
// Component, Behaviour and MonoBehaviour (life cycle, SendMessage, coroutines, Invoke), cloning
// and destroying. Own code; the frame loop that drives it is EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        /// <summary>
        /// The menu name is discarded here, while Unity's attribute keeps it in its menuItem field.
        /// </summary>
        public ContextMenu(string name) { }
    }

    public class Object
    {
        internal bool _destroyed;
        string _name = string.Empty;

        public virtual string name { get { return _name; } set { _name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object && this == (Object)o; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineLoop.DestroyNow(obj); }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject) return GameObject.Clone((GameObject)original);
            if (original is Component)
            {
                Component c = (Component)original;
                GameObject copy = GameObject.Clone(c.gameObject);
                // This returns the copy's first live component of the original's type. With two
                // components of one type, the result can be the copy of the other one, while Unity
                // returns the copy of the very component given.
                return copy.GetComponent(c.GetType());
            }
            // A null original fails here with a NullReferenceException from MemberwiseClone, where
            // Unity throws an ArgumentException. Any other Object is copied field by field, with
            // its reference fields shared.
            return original.MemberwiseClone() as Object;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _active_self = true;
        internal bool _is_asset;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Transform t = new Transform();
            t.gameObject = this;
            _components.Add(t);
            EngineLoop.Register(this);
            foreach (Type c in components) AddComponent(c);
        }

        public Transform transform { get { return (Transform)_components[0]; } }
        public bool activeSelf { get { return _active_self; } }
        public bool activeInHierarchy
        {
            get
            {
                Transform p = transform.parent;
                return _active_self && (p == null || p.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (_active_self == value) return;
            bool before = activeInHierarchy;
            _active_self = value;
            EngineLoop.ActiveChanged(this, before);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            _components.Add(c);
            if (activeInHierarchy && !_is_asset) EngineLoop.Wake(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
                if (!c._destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            return _components.Where(c => !c._destroyed && c is T).Cast<T>().ToArray();
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            result.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform._children.ToArray()) Collect(child.gameObject, includeInactive, result);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in _components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || c._destroyed) continue;
                    received |= mb.Receive(methodName, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        /// <summary>
        /// Only the name is compared. A path with slashes, which Unity resolves through the
        /// hierarchy, finds nothing here unless some object carries that whole string as its name.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (go.activeInHierarchy && go.name == name) return go;
            }
            return null;
        }

        // Deep copy of a hierarchy; public fields that point into the original hierarchy are
        // pointed at the copies, as the engine does for serialized references.
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneNode(original, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }
            copy.name = original.name + "(Clone)";
            if (copy.activeInHierarchy) EngineLoop.WakeTree(copy);
            return copy;
        }

        static GameObject CloneNode(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name);
            copy._active_self = original._active_self;
            copy.tag = original.tag;
            copy.layer = original.layer;
            map[original] = copy;
            map[original.transform] = copy.transform;
            if (parent != null) copy.transform.SetParentRaw(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original._components)
            {
                if (c is Transform || c._destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy._components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in original.transform._children) CloneNode(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Fields are chosen by access and attribute alone. A public field of any type,
                    // a Dictionary included, is copied, while Unity copies only fields it can
                    // serialize.
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null && f.DeclaringType.Namespace != "UnityEngine") continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
            to.OnCloned();
        }

        /// <summary>
        /// Only Object references and arrays of them are redirected. Any other reference, such as a
        /// List or a plain serializable class, ends up shared by original and copy, while Unity
        /// gives the copy its own deserialized instance.
        /// </summary>
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null)) return map.ContainsKey(o) ? map[o] : o;
            Array a = value as Array;
            if (a != null && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                Array b = (Array)a.Clone();
                for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i), map), i);
                return b;
            }
            return value;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } }

        internal virtual void OnCloned() { }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }

        public Renderer renderer { get { return gameObject.renderer; } }
        public Camera camera { get { return gameObject.camera; } }
        public Animation animation { get { return gameObject.animation; } }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool _awoken;
        internal bool _started;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (_awoken && gameObject.activeInHierarchy) EngineLoop.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator _routine;
        internal MonoBehaviour _owner;
        internal string _method;
        internal object _waiting;
        internal float _resume_time;
        internal bool _done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> _coroutines = new List<Coroutine>();

        public static void print(object message) { Debug.Log(message); }

        static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            lock (_methods)
            {
                MethodInfo found;
                if (_methods.TryGetValue(key, out found)) return found;
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod);
                }
                _methods[key] = found;
                return found;
            }
        }

        // Calls a method by name with no argument or the given one; a coroutine method is started.
        internal bool Receive(string methodName, object value)
        {
            MethodInfo m = FindMethod(GetType(), methodName);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
            object result = m.Invoke(m.IsStatic ? null : this, args);
            if (result is IEnumerator) StartCoroutine((IEnumerator)result);
            return true;
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
        Coroutine StartCoroutine(IEnumerator routine, string method)
        {
            Coroutine co = new Coroutine { _routine = routine, _owner = this, _method = method };
            _coroutines.Add(co);
            EngineLoop.Step(co);
            return co;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = FindMethod(GetType(), methodName);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
            return StartCoroutine((IEnumerator)m.Invoke(this, args), methodName);
        }
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in _coroutines.ToArray()) if (co._method == methodName) EngineLoop.Finish(co);
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine co in _coroutines.ToArray()) EngineLoop.Finish(co);
        }

        public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time); }
    }
}
