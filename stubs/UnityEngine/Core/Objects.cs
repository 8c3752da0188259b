// Stand-in for the Unity engine (UnityEngine): plain object model (Object, GameObject, Component, behaviours), not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string m_name = "";
        internal bool m_destroyed;

        public virtual string name { get => m_name; set => m_name = value ?? ""; }
        public override string ToString() => m_destroyed ? "null" : name + " (" + GetType().FullName + ")";
        public override int GetHashCode() => id;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && m_destroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Scheduler.ScheduleDestroy(obj, t);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child object takes its whole root hierarchy along in this stub, while Unity
            // applies DontDestroyOnLoad only to root objects and, for a child, logs a warning and
            // leaves it in its scene.
            if (go != null) SceneManager.MoveToDontDestroy(go.transform.root.gameObject);
        }

        public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, default, default, false);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Cloner.Clone(original, parent, false, default, default, instantiateInWorldSpace);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, null, true, position, rotation, false);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent, false);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);

        public static T[] FindObjectsOfType<T>() where T : Object => new List<T>(FindAll<T>()).ToArray();
        static IEnumerable<T> FindAll<T>() where T : Object
        {
            foreach (GameObject go in SceneManager.AllLoadedObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) yield return g;
                foreach (Component c in go.comps.ToArray()) if (c is T t && !c.m_destroyed) yield return t;
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform m_transform;
        internal SceneData sceneData;   // meaningful on root objects only; null for assets and detached copies
        bool m_active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { SceneManager.AddRoot(this); }
        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0)
        {
            SceneManager.AddRoot(this);
            foreach (Type t in components) AddComponent(t);
        }
        // In no scene: the public constructors then add it as a root of the active scene.
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_go = this;
            comps.Add(m_transform);
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_active;
        public bool activeInHierarchy => m_active && (m_transform.m_parent == null || m_transform.m_parent.m_go.activeInHierarchy);
        internal bool InScene => !m_destroyed && m_transform.root.m_go.sceneData != null;
        internal bool Alive => !m_destroyed && activeInHierarchy && InScene;

        public void SetActive(bool value)
        {
            if (m_active == value || m_destroyed) return;
            bool was = Alive;
            m_active = value;
            bool now = Alive;
            if (was != now) Lifecycle.ActivationChanged(this, now);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent: not a component type: " + type);
            Component c = AddComponentDetached(type);
            if (!(c is Transform) && Alive) Lifecycle.ComponentAlive(c);   // a transform is not a new component
            return c;
        }
        // The component without lifecycle calls (prefab parsing, Instantiate's copies).
        internal Component AddComponentDetached(Type type)
        {
            if (type == typeof(RectTransform)) return MakeRect();
            if (type == typeof(Transform)) return m_transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_go = this;
            comps.Add(c);
            return c;
        }
        internal RectTransform MakeRect()
        {
            if (m_transform is RectTransform r) return r;
            Transform old = m_transform;
            r = new RectTransform { m_go = this, m_parent = old.m_parent, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            r.m_children.AddRange(old.m_children);
            foreach (Transform ch in r.m_children) ch.m_parent = r;
            if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = r;
            comps[comps.IndexOf(old)] = r;
            m_transform = r;
            old.m_destroyed = true;
            return r;
        }

        public T GetComponent<T>() { foreach (Component c in comps) if (c is T t) return t; return default; }
        public Component GetComponent(Type type) { foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c; return null; }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var l = new List<T>(); Collect(this, includeInactive, l, true);
            return l.Count > 0 ? l[0] : default;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); Collect(this, includeInactive, l, false); return l.ToArray(); }
        static bool Collect<T>(GameObject go, bool inactive, List<T> l, bool first)
        {
            if (!inactive && !go.activeInHierarchy) return false;
            foreach (Component c in go.comps) if (c is T t) { l.Add(t); if (first) return true; }
            foreach (Transform ch in go.m_transform.m_children.ToArray()) if (Collect(ch.m_go, inactive, l, first)) return true;
            return false;
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.m_parent) { T c = t.m_go.GetComponent<T>(); if (c != null) return c; }
            return default;
        }

        /// <summary>
        /// A method name that no behaviour on the object has is skipped silently in this stub,
        /// while Unity, with its default RequireReceiver option, logs an error that the message has
        /// no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in comps.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_destroyed) continue;
                MethodInfo m = Lifecycle.FindMethod(c.GetType(), methodName, true);
                if (m == null) continue;
                Lifecycle.Call(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
        }

        public static GameObject Find(string name) => SceneManager.FindActive(name, false);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// A tag that is not defined gives null in this stub (and an empty array from
        /// FindGameObjectsWithTag), unlike Unity, which throws a UnityException for an undefined
        /// tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in SceneManager.AllLoadedObjects()) if (go.activeInHierarchy && go.tag == tag) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var l = new List<GameObject>();
            foreach (GameObject go in SceneManager.AllLoadedObjects()) if (go.activeInHierarchy && go.tag == tag) l.Add(go);
            return l.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject m_go;
        internal bool m_awoken;
        public GameObject gameObject => m_go;
        public Transform transform => m_go?.m_transform;
        internal bool Alive => !m_destroyed && m_go != null && m_go.Alive;   // not destroyed, on an object alive in a loaded scene
        public override string name { get => m_go != null ? m_go.name : base.name; set { if (m_go != null) m_go.name = value; else base.name = value; } }
        public string tag { get => m_go.tag; set => m_go.tag = value; }
        public T GetComponent<T>() => m_go.GetComponent<T>();
        public Component GetComponent(Type type) => m_go.GetComponent(type);
        public T GetComponentInChildren<T>() => m_go.GetComponentInChildren<T>(false);
        public T[] GetComponentsInChildren<T>() => m_go.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_go.GetComponentsInChildren<T>(includeInactive);
        // Engine hooks for built-in components: once per frame after every Update, and when the component comes alive in a scene.
        protected internal virtual void EngineUpdate() { }
        protected internal virtual void EngineAwake() { }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        internal bool m_onState;   // OnEnable delivered and OnDisable not yet
        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (!Alive) return;
                if (value) Lifecycle.ComponentAlive(this); else Lifecycle.ComponentDead(this);
            }
        }
        public bool isActiveAndEnabled => m_enabled && Alive;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_started;
        public void Invoke(string methodName, float time) => Scheduler.AddInvoke(this, methodName, time);
        public void CancelInvoke() => Scheduler.CancelInvoke(this, null);
        public Coroutine StartCoroutine(IEnumerator routine) => Scheduler.StartCoroutine(this, routine);
        public static void print(object message) => Debug.Log(message);
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float waitUntil = -1f;
        internal int readyFrame;
        internal Coroutine waitFor;
        internal bool done;
    }
}
