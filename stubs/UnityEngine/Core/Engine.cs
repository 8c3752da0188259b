// Stand-in for the Unity engine (UnityEngine): lifecycle calls, Invoke/coroutine/destroy scheduling and Instantiate copying, not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        internal const int Awake = 0, OnEnable = 1, Start = 2, Update = 3, LateUpdate = 4, OnDisable = 5, OnDestroy = 6;
        static readonly string[] names = { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "OnDisable", "OnDestroy" };
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        internal static readonly List<Component> live = new List<Component>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void Reset() { live.Clear(); }

        // Looked up once per type, name and arity allowed: lifecycle calls, Invoke and SendMessage all come here.
        internal static MethodInfo FindMethod(Type t, string name, bool oneArgAllowed)
        {
            var key = (t, name, oneArgAllowed);
            if (!methods.TryGetValue(key, out MethodInfo m)) methods[key] = m = Search(t, name, oneArgAllowed);
            return m;
        }
        static MethodInfo Search(Type t, string name, bool oneArgAllowed)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == name && !m.IsGenericMethodDefinition)
                    {
                        int n = m.GetParameters().Length;
                        if (n == 0 || (oneArgAllowed && n == 1)) return m;
                    }
            return null;
        }

        internal static object Call(Component c, MethodInfo m, object[] args = null)
        {
            try { return m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Debug.LogException(e); return null; }
        }
        internal static void Call(Component c, int which)
        {
            if (!(c is MonoBehaviour mb)) return;
            MethodInfo m = FindMethod(c.GetType(), names[which], false);
            if (m == null) return;
            object r = Call(c, m);
            if (which == Start && r is IEnumerator e && mb.isActiveAndEnabled) Scheduler.StartCoroutine(mb, e);
        }
        internal static void Guard(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }

        // The component's object became (or is) alive: Awake once, then OnEnable if enabled.
        internal static void ComponentAlive(Component c)
        {
            if (c.m_destroyed) return;
            if (!c.m_awoken)
            {
                c.m_awoken = true;
                live.Add(c);
                Guard(c.EngineAwake);
                Call(c, Awake);
            }
            if (!c.Alive) return;
            if (c is Behaviour b && b.enabled && !b.m_onState) { b.m_onState = true; Call(c, OnEnable); }
        }
        internal static void ComponentDead(Component c)
        {
            if (c is Behaviour b && b.m_onState) { b.m_onState = false; Call(c, OnDisable); }
        }

        internal static void ActivationChanged(GameObject go, bool now) { if (now) Activate(go); else Deactivate(go); }
        static void Activate(GameObject go)
        {
            foreach (Component c in go.comps.ToArray()) { if (!go.Alive) return; if (c.m_go == go) ComponentAlive(c); }
            foreach (Transform ch in go.m_transform.m_children.ToArray()) if (ch.m_go.Alive) Activate(ch.m_go);
        }
        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.comps.ToArray())
            {
                ComponentDead(c);
                if (c is MonoBehaviour mb) Scheduler.StopAll(mb);
            }
            foreach (Transform ch in go.m_transform.m_children.ToArray()) if (ch.m_go.activeSelf) Deactivate(ch.m_go);
        }

        internal static void Destroy(Object o)
        {
            if (o.m_destroyed) return;
            if (o is GameObject go) DestroyGameObject(go);
            else if (o is Transform t) Debug.LogError("Destroying the Transform of " + t.name + " is not allowed; destroy the GameObject.");
            else if (o is Component c) DestroyComponent(c);
            else o.m_destroyed = true;
        }
        static void DestroyComponent(Component c)
        {
            ComponentDead(c);
            if (c.m_awoken) Call(c, OnDestroy);
            if (c is MonoBehaviour mb) Scheduler.StopAll(mb);
            c.m_go?.comps.Remove(c);
            c.m_destroyed = true;
        }
        static void DestroyGameObject(GameObject go)
        {
            if (go.Alive) Deactivate(go);
            CallOnDestroy(go);
            if (go.m_destroyed) return;
            Transform t = go.m_transform;
            if (t.m_parent != null) t.m_parent.m_children.Remove(t);
            else if (go.sceneData != null) go.sceneData.roots.Remove(go);
            go.sceneData = null;
            t.m_parent = null;
            Mark(go);
        }
        static void CallOnDestroy(GameObject go)
        {
            foreach (Component c in go.comps.ToArray()) if (c.m_awoken && !c.m_destroyed) Call(c, OnDestroy);
            foreach (Transform ch in go.m_transform.m_children.ToArray()) CallOnDestroy(ch.m_go);
        }
        static void Mark(GameObject go)
        {
            go.m_destroyed = true;
            foreach (Component c in go.comps) { c.m_destroyed = true; if (c is MonoBehaviour mb) Scheduler.StopAll(mb); }
            foreach (Transform ch in go.m_transform.m_children) Mark(ch.m_go);
        }
    }

    internal static class Scheduler
    {
        sealed class InvokeEntry { public MonoBehaviour target; public string name; public MethodInfo method; public float due; }
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();

        internal static void Reset() { invokes.Clear(); coroutines.Clear(); destroys.Clear(); }

        internal static void AddInvoke(MonoBehaviour mb, string name, float t)
        {
            MethodInfo m = Lifecycle.FindMethod(mb.GetType(), name, false);
            if (m == null) { Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called."); return; }
            invokes.Add(new InvokeEntry { target = mb, name = name, method = m, due = Time.time + t });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string name) => invokes.RemoveAll(e => e.target == (object)mb && (name == null || e.name == name));
        internal static void RunInvokes()
        {
            var due = invokes.FindAll(e => e.due <= Time.time);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (InvokeEntry e in due)
            {
                if (!invokes.Remove(e)) continue;   // cancelled meanwhile
                if (e.target.m_destroyed) continue;
                Lifecycle.Call(e.target, e.method);
            }
            invokes.RemoveAll(e => e.target.m_destroyed);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (!mb.Alive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        internal static void StopAll(MonoBehaviour mb) { foreach (Coroutine c in coroutines) if (c.owner == (object)mb) c.done = true; }

        static void Advance(Coroutine co)
        {
            co.waitUntil = -1f; co.waitFor = null;
            while (!co.done)
            {
                if (co.stack.Count == 0) { co.done = true; return; }
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                co.readyFrame = Time.frameCount + 1;
                if (y is WaitForSeconds w) { co.waitUntil = Time.time + w.seconds; return; }
                if (y is Coroutine c) { co.waitFor = c; return; }
                if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
                // Unity handles these cases differently: a WaitForEndOfFrame resumes at the end of
                // the current frame, and an AsyncOperation holds until it finishes.
                return;   // null or anything else: next frame
            }
        }
        internal static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!co.owner.Alive) { co.done = true; continue; }
                if (Time.frameCount < co.readyFrame) continue;
                if (co.waitFor != null && !co.waitFor.done) continue;
                if (co.waitUntil >= 0f && Time.time < co.waitUntil) continue;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void ScheduleDestroy(Object o, float t) => destroys.Add(new KeyValuePair<Object, float>(o, Time.time + Math.Max(0f, t)));
        internal static void RunDestroys()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                var due = destroys.FindAll(e => e.Value <= Time.time);
                if (due.Count == 0) return;
                destroys.RemoveAll(e => e.Value <= Time.time);
                foreach (var e in due) Lifecycle.Guard(() => Lifecycle.Destroy(e.Key));
            }
        }
    }

    // Instantiate: copies a hierarchy with fresh components whose fields are copied and whose references into the copied hierarchy are remapped.
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        internal static Object Clone(Object original, Transform parent, bool setPose, Vector3 pos, Quaternion rot, bool worldStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return CloneTree(go, parent, setPose, pos, rot, worldStays, out _);
            if (original is Component comp)
            {
                CloneTree(comp.gameObject, parent, setPose, pos, rot, worldStays, out var map);
                return map[comp];
            }
            // This is a shallow copy, so list and array fields stay shared with the original.
            // Unity's Instantiate gives such an object its own copies of its serialized fields.
            var copy = (Object)CloneMemberwise(original);
            copy.name = original.name + "(Clone)";
            return copy;
        }
        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static object CloneMemberwise(object o) => memberwise.Invoke(o, null);

        static GameObject CloneTree(GameObject original, Transform parent, bool setPose, Vector3 pos, Quaternion rot, bool worldStays, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyObject(original, map);
            copy.name = original.name + "(Clone)";
            foreach (var kv in map)
                if (kv.Key is Component src && !(src is Transform)) CopyFields(src, (Component)kv.Value, map);
            Transform t = copy.m_transform;
            if (original.m_transform.m_parent != null && parent == null && !setPose)
            {
                t.localPosition = original.m_transform.position; t.localRotation = original.m_transform.rotation;
            }
            if (parent != null) t.Attach(parent, worldStays);
            else SceneManager.AddRoot(copy);
            if (setPose) { t.position = pos; t.rotation = rot; }
            if (copy.Alive) Lifecycle.ActivationChanged(copy, true);
            return copy;
        }
        static GameObject CopyObject(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.m_transform is RectTransform) { tag = src.tag, layer = src.layer };
            if (!src.activeSelf) go.SetActive(false);
            map[src] = go;
            Transform st = src.m_transform, t = go.m_transform;
            map[st] = t;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            if (st is RectTransform sr) ((RectTransform)t).sizeDelta = sr.sizeDelta;
            foreach (Component c in src.comps)
                if (!(c is Transform)) map[c] = go.AddComponentDetached(c.GetType());
            foreach (Transform ch in st.m_children)
            {
                GameObject cc = CopyObject(ch.m_go, map);
                cc.m_transform.m_parent = t;
                t.m_children.Add(cc.m_transform);
            }
            return go;
        }

        static List<FieldInfo> Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var l)) return l;
            l = new List<FieldInfo>();
            // Private fields without SerializeField are collected and copied here too. In Unity's
            // Instantiate, such fields get the new component's initial values instead.
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    Type ft = f.FieldType;
                    // A UnityEvent field keeps the copy's own empty event here. Unity copies the
                    // persistent listeners the original event holds, and drops runtime listeners
                    // in both cases.
                    if (typeof(Delegate).IsAssignableFrom(ft) || typeof(Events.UnityEventBase).IsAssignableFrom(ft) || KeepOwn(ft)) continue;
                    l.Add(f);
                }
            fieldCache[type] = l;
            return l;
        }
        // Non-serializable containers (dictionaries, sets, queues...) keep the new instance's own, like Unity.
        static bool KeepOwn(Type t) => !t.IsArray && !IsList(t) && typeof(IEnumerable).IsAssignableFrom(t) && t != typeof(string) && !typeof(Object).IsAssignableFrom(t);
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour sb) ((Behaviour)dst).enabled = sb.enabled;
            foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, Remap(f.GetValue(src), map));
        }
        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array a)
            {
                var na = (Array)a.Clone();
                for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map), i);
                return na;
            }
            if (v is IList list && IsList(v.GetType()))
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) nl.Add(Remap(e, map));
                return nl;
            }
            // Any other reference, such as an instance of a [Serializable] class, ends up shared
            // by original and copy. Unity gives the copy its own deep copy of such a field.
            return v;
        }
    }
}
