// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes as named lists of root objects, not Unity.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    internal sealed class SceneData
    {
        public readonly string name;
        public readonly List<GameObject> roots = new List<GameObject>();
        public SceneData(string name) { this.name = name; }
    }

    public struct Scene
    {
        internal readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }
        public string name => data?.name;
        public override bool Equals(object o) => o is Scene s && s.data == data;
        public override int GetHashCode() => data == null ? 0 : data.GetHashCode();
    }

    public static class SceneManager
    {
        internal static SceneData active = new SceneData("");
        internal static SceneData dontDestroy = new SceneData("DontDestroyOnLoad");

        public static Scene GetActiveScene() => new Scene(active);

        // Loads at once: the old scene's objects (but not DontDestroyOnLoad ones) are destroyed, the new scene
        // gets the default Main Camera and the objects recorded for it (Runtime.Spawn / Runtime.AddToScene).
        public static void LoadScene(string sceneName)
        {
            DestroyRoots(active);
            active = new SceneData(sceneName);
            var cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.transform.position = new Vector3(0, 1, -10);
            cam.AddComponent(typeof(Camera));
            Runtime.ReplaySpawns(sceneName);
        }

        internal static void Reset()
        {
            DestroyRoots(active);
            DestroyRoots(dontDestroy);
            active = new SceneData("");
            dontDestroy = new SceneData("DontDestroyOnLoad");
        }
        static void DestroyRoots(SceneData scene)
        {
            foreach (GameObject root in scene.roots.ToArray()) Lifecycle.Guard(() => Lifecycle.Destroy(root));
        }

        internal static void AddRoot(GameObject go)
        {
            go.sceneData = active;
            active.roots.Add(go);
        }
        internal static void MoveToDontDestroy(GameObject root)
        {
            if (root.sceneData == null || root.sceneData == dontDestroy) return;
            root.sceneData.roots.Remove(root);
            root.sceneData = dontDestroy;
            dontDestroy.roots.Add(root);
        }

        internal static IEnumerable<GameObject> Roots()
        {
            var l = new List<GameObject>(active.roots);
            l.AddRange(dontDestroy.roots);
            return l;
        }
        // Every object of the loaded scenes, depth first (a snapshot).
        internal static List<GameObject> AllLoadedObjects()
        {
            var l = new List<GameObject>();
            foreach (GameObject r in Roots()) Walk(r, l);
            return l;
        }
        static void Walk(GameObject go, List<GameObject> l)
        {
            l.Add(go);
            foreach (Transform c in go.m_transform.m_children) Walk(c.m_go, l);
        }

        // A '/' path from an active root (or, unless rootOnly, from any active object of that name); a plain name
        // is the first active object of that name, depth first; a leading '/' means a root. Active objects only.
        internal static GameObject FindActive(string path, bool rootOnly)
        {
            if (string.IsNullOrEmpty(path)) return null;
            bool lead = path.StartsWith("/");
            if (lead) { path = path.Substring(1); rootOnly = true; }
            int slash = path.IndexOf('/');
            if (slash < 0)
            {
                foreach (GameObject go in AllLoadedObjects())
                    if (go.name == path && go.activeInHierarchy && (!lead || go.m_transform.m_parent == null)) return go;
                return null;
            }
            string first = path.Substring(0, slash), rest = path.Substring(slash + 1);
            var starts = new List<GameObject>();
            foreach (GameObject r in Roots()) if (r.name == first && r.activeSelf) starts.Add(r);
            if (!rootOnly) foreach (GameObject go in AllLoadedObjects()) if (go.name == first && go.activeInHierarchy && !starts.Contains(go)) starts.Add(go);
            foreach (GameObject s in starts)
            {
                Transform t = s.m_transform.Find(rest);
                if (t != null && t.m_go.activeInHierarchy) return t.m_go;
            }
            return null;
        }
    }
}
