// Stand-in for the Unity engine (UnityEngine): the player loop, a simulated pointer and keys, and test hooks; not Unity.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Runtime
    {
        internal static readonly Stopwatch clock = Stopwatch.StartNew();
        sealed class SpawnSpec { public string name, tag; public Vector3 pos; public Type[] types; }
        static readonly Dictionary<string, List<SpawnSpec>> spawns = new Dictionary<string, List<SpawnSpec>>();
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        static bool pressed, dragged;
        static GameObject pressTarget, pressHandler, clickTarget, dragTarget;
        static Vector2 pointerPos;

        internal static bool PointerOverUI => pressed && pressTarget != null && pressTarget.m_transform is RectTransform;

        // Destroys every object and clears scenes, time, invokes, coroutines, input, the resource cache and the spawn records.
        public static void Reset()
        {
            SceneManager.Reset();
            Scheduler.Reset();
            Lifecycle.Reset();
            Input.Reset();
            pressed = dragged = false; pressTarget = pressHandler = clickTarget = dragTarget = null; pointerPos = Vector2.zero;
            Resources.ClearCache();
            spawns.Clear();
            Time.Reset();
            clock.Restart();
            EventSystem.current = null;
            PlayerPrefs.Reload();
            PhysicsWorld.Reset();
        }

        // Reset, load the scene, then one object named after the first type holding all those components (null if none).
        public static GameObject Boot(string scene, params Type[] components)
        {
            Reset();
            SceneManager.LoadScene(scene);
            if (components == null || components.Length == 0) return null;
            return new GameObject(components[0].Name, components);
        }

        public static void Frame(float dt = 1f / 30f)
        {
            Time.frameCount++;
            Time.deltaTime = dt * Time.timeScale;
            Time.unscaledTime += dt;
            Time.time += Time.deltaTime;

            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (Component c in Lifecycle.live.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_started && mb.isActiveAndEnabled) { mb.m_started = true; any = true; Lifecycle.Call(mb, Lifecycle.Start); }
                if (!any) break;
            }
            Component[] snap = Lifecycle.live.ToArray();
            foreach (Component c in snap)
                if (c is MonoBehaviour mb && mb.m_started && mb.isActiveAndEnabled) Lifecycle.Call(mb, Lifecycle.Update);
            Scheduler.RunInvokes();
            Scheduler.RunCoroutines();
            foreach (Component c in Lifecycle.live.ToArray())
                if (Eligible(c)) Lifecycle.Guard(c.EngineUpdate);
            // Physics steps once per frame in this stub, after Update, invokes, coroutines and the
            // built-in components' updates, while Unity runs it on a fixed timestep, zero or more
            // times per frame before Update.
            if (Time.timeScale > 0f) Lifecycle.Guard(PhysicsWorld.Step); // no physics at time scale 0, as in Unity
            foreach (Component c in Lifecycle.live.ToArray())
                if (c is MonoBehaviour mb && mb.m_started && mb.isActiveAndEnabled) Lifecycle.Call(mb, Lifecycle.LateUpdate);
            Scheduler.RunDestroys();
            Input.EndFrame();
            Lifecycle.live.RemoveAll(c => c.m_destroyed);
        }

        // Frames of 1/30 s until `seconds` of unscaled time have passed; realTime follows the wall clock.
        public static void Step(float seconds, bool realTime = false)
        {
            const float dt = 1f / 30f;
            var sw = Stopwatch.StartNew();
            double elapsed = 0;
            while (seconds - elapsed > 1e-4)
            {
                float d = (float)Math.Min(dt, seconds - elapsed);
                if (realTime)
                {
                    double wait = (elapsed + d) * 1000.0 - sw.Elapsed.TotalMilliseconds;
                    if (wait > 0) Thread.Sleep(TimeSpan.FromMilliseconds(wait));
                }
                Frame(d);
                elapsed += d;
            }
        }

        // "A/B/C": from an active root named A in the active or DontDestroyOnLoad scene; "Name": first active object so named.
        // "List/Item[n]/rest": the n-th (from 1) active child named Item, for list items that share one name.
        public static GameObject FindPath(string path)
        {
            int open = path.IndexOf('['), close = path.IndexOf(']'), slash = path.LastIndexOf('/', Math.Max(open, 0));
            if (open < 0 || close < open || slash < 0) return SceneManager.FindActive(path, true);
            GameObject list = FindPath(path.Substring(0, slash));
            string name = path.Substring(slash + 1, open - slash - 1), rest = path.Substring(close + 1).TrimStart('/');
            int n = int.Parse(path.Substring(open + 1, close - open - 1), CultureInfo.InvariantCulture);
            if (list == null) return null;
            foreach (Transform c in list.m_transform)
                if (c.name == name && c.m_go.activeInHierarchy && --n == 0)
                {
                    Transform t = rest == "" ? c : c.Find(rest);
                    return t != null && t.m_go.activeInHierarchy ? t.m_go : null;
                }
            return null;
        }

        public static void Click(string path) { Down(path); Up(); }

        public static void Down(string path, float dx = 0, float dy = 0)
        {
            // The press goes straight to the object named by path, and the object's world x and y
            // only set the pointer position; Unity picks the press target by raycasting from the
            // pointer, so an object covering this one would take the press there.
            GameObject target = FindPath(path);
            if (target == null) throw new ArgumentException("No active object at '" + path + "'");
            Vector3 wp = target.m_transform.position;
            pressed = true; dragged = false;
            pressTarget = target;
            pointerPos = new Vector2(wp.x + dx, wp.y + dy);
            clickTarget = Nearest<IPointerClickHandler>(target);
            dragTarget = Nearest<IDragHandler>(target);
            pressHandler = Nearest<IPointerDownHandler>(target) ?? clickTarget;
            Input.pointerTouch = true;
            Input.pointer = new Touch { fingerId = 0, position = pointerPos, deltaPosition = Vector2.zero, phase = TouchPhase.Began };
            Input.mousePos = pointerPos;
            Input.buttonDown[0] = true; Input.buttonHeld[0] = true;
            if (pressHandler != null) Dispatch<IPointerDownHandler>(pressHandler, h => h.OnPointerDown(EventData()));
            Frame();
        }

        public static void Drag(string path, float dx, float dy)
        {
            if (!pressed) Down(path);
            var d = new Vector2(dx, dy);
            pointerPos += d;
            dragged = true;
            Input.pointerTouch = true;
            Input.pointer = new Touch { fingerId = 0, position = pointerPos, deltaPosition = d, phase = TouchPhase.Moved };
            Input.mousePos = pointerPos;
            Input.mouseDelta = d;
            Input.buttonHeld[0] = true;
            // Only OnDrag is sent in this stub, from the first Drag call on; Unity's event system
            // waits for the drag threshold, sends OnBeginDrag before the first OnDrag, and sends
            // OnEndDrag on release.
            if (dragTarget != null) Dispatch<IDragHandler>(dragTarget, h => h.OnDrag(EventData()));
            Frame();
        }

        public static void Up()
        {
            if (!pressed) return;
            Input.pointer = new Touch { fingerId = 0, position = pointerPos, deltaPosition = Vector2.zero, phase = TouchPhase.Ended };
            Input.buttonHeld[0] = false;
            if (pressHandler != null) Dispatch<IPointerUpHandler>(pressHandler, h => h.OnPointerUp(EventData()));
            if (!dragged && clickTarget != null) Dispatch<IPointerClickHandler>(clickTarget, h => h.OnPointerClick(EventData()));
            Frame();
            pressed = dragged = false;
            pressTarget = pressHandler = clickTarget = dragTarget = null;
            Input.pointerTouch = false;
        }

        public static void Key(string name)
        {
            if (!Enum.TryParse(name, true, out KeyCode key) || !Enum.IsDefined(typeof(KeyCode), key)) throw new ArgumentException("Unknown key '" + name + "'");
            Input.keysDown.Add(key);
            Frame();
        }

        // Test hook: Input's touches exactly as given until changed; none clears.
        public static void SetTouches(params Touch[] touches) =>
            Input.manualTouches = touches == null || touches.Length == 0 ? null : (Touch[])touches.Clone();

        static PointerEventData EventData() => new PointerEventData(EventSystem.current) { position = pointerPos };

        static bool Eligible(Component c) => c.Alive && (!(c is Behaviour b) || b.enabled);
        static GameObject Nearest<T>(GameObject go)
        {
            for (Transform t = go.m_transform; t != null; t = t.m_parent)
                foreach (Component c in t.m_go.comps) if (c is T && Eligible(c)) return t.m_go;
            return null;
        }
        static void Dispatch<T>(GameObject go, Action<T> act)
        {
            foreach (Component c in go.comps.ToArray())
                if (c is T h && Eligible(c))
                {
                    try { act(h); } catch (Exception e) { Debug.LogException(e); }
                }
        }

        // Puts an object in the active scene and records it, so every later load of that scene holds it again.
        public static GameObject Spawn(string name, Vector3 pos, string tag = null, params string[] componentTypeNames)
        {
            SpawnSpec spec = Spec(name, pos, tag, componentTypeNames);
            Record(SceneManager.active.name, spec);
            return Create(spec);
        }
        // Only records the object for later loads of that scene.
        public static void AddToScene(string scene, string name, Vector3 pos, string tag, params string[] components) =>
            Record(scene, Spec(name, pos, tag, components));

        static SpawnSpec Spec(string name, Vector3 pos, string tag, string[] names)
        {
            names ??= new string[0];
            var types = new Type[names.Length];
            for (int i = 0; i < names.Length; i++)
                types[i] = ResolveType(names[i]) ?? throw new ArgumentException("Unknown component type '" + names[i] + "'");
            return new SpawnSpec { name = name, pos = pos, tag = tag, types = types };
        }
        static void Record(string scene, SpawnSpec s)
        {
            if (!spawns.TryGetValue(scene, out var l)) spawns[scene] = l = new List<SpawnSpec>();
            l.Add(s);
        }
        static GameObject Create(SpawnSpec s)
        {
            var go = new GameObject(s.name);
            go.m_transform.position = s.pos;
            if (!string.IsNullOrEmpty(s.tag)) go.tag = s.tag;
            foreach (Type t in s.types) go.AddComponent(t);
            return go;
        }
        internal static void ReplaySpawns(string scene)
        {
            if (spawns.TryGetValue(scene, out var l))
                foreach (SpawnSpec s in l.ToArray()) Lifecycle.Guard(() => Create(s));
        }

        // A component type by simple name: the stand-in's UnityEngine namespaces first, then any loaded assembly (e.g. "Game").
        internal static Type ResolveType(string name)
        {
            if (typeCache.TryGetValue(name, out Type found)) return found;
            Assembly stubs = typeof(Object).Assembly;
            foreach (string ns in new[] { "UnityEngine", "UnityEngine.UI", "UnityEngine.AI", "UnityEngine.EventSystems" })
            {
                Type t = stubs.GetType(ns + "." + name);
                if (t != null && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
            }
            if (found == null)
            {
                try { Assembly.Load("Game"); } catch (Exception) { }
                Assembly[] all = AppDomain.CurrentDomain.GetAssemblies();
                foreach (Assembly a in all)
                {
                    Type t = a.GetType(name);
                    if (t != null && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
                }
                if (found == null)
                    foreach (Assembly a in all)
                    {
                        Type[] types;
                        try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                        foreach (Type t in types)
                            if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
                        if (found != null) break;
                    }
            }
            if (found != null) typeCache[name] = found;
            return found;
        }

        // The active objects under path (default: every active UI root, i.e. one with a RectTransform), one a line,
        // indented two spaces per depth, with Text, Image sprite (and colour when not white), Toggle, Slider and Button marks.
        public static string Show(string path = null)
        {
            var sb = new StringBuilder();
            if (path != null)
            {
                GameObject go = FindPath(path);
                if (go == null) throw new ArgumentException("No active object at '" + path + "'");
                Write(sb, go, 0);
            }
            else
                foreach (GameObject r in SceneManager.Roots()) if (r.activeSelf && r.m_transform is RectTransform) Write(sb, r, 0);
            return sb.ToString();
        }
        static void Write(StringBuilder sb, GameObject go, int depth)
        {
            if (!go.activeInHierarchy) return;
            sb.Append(' ', depth * 2).Append(go.name);
            string text = null, image = null, toggle = null, slider = null, button = null;
            foreach (Component c in go.comps)
            {
                if (c is UI.Text t)
                    text = " Text \"" + (t.text ?? "").Replace("\r", "").Replace("\n", "\\n") + "\"";
                else if (c is UI.Image i && (i.sprite != null || i.color != Color.white))
                    image = " Image" + (i.sprite != null ? " sprite=" + i.sprite.name : "") + (i.color != Color.white ? " color=" + i.color : "");
                else if (c is UI.Toggle tg)
                    toggle = tg.isOn ? " Toggle on" : " Toggle off";
                else if (c is UI.Slider s)
                    slider = " Slider " + s.value.ToString("0.###", CultureInfo.InvariantCulture);
                else if (c is UI.Button)
                    button = " [Button]";
            }
            sb.Append(text).Append(image).Append(toggle).Append(slider).Append(button);
            sb.Append('\n');
            foreach (Transform ch in go.m_transform.m_children.ToArray()) Write(sb, ch.m_go, depth + 1);
        }
    }
}
