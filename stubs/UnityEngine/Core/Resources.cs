// Stand-in for the Unity engine (UnityEngine): Resources.Load from a folder of plain files and the stand-in's prefab text form, not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
        public override string ToString() => text;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public class Sprite : Object
    {
        internal Sprite() { }
    }
    public class AudioClip : Object
    {
        internal AudioClip() { }
        public float length { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>
        /// Assets are read from one Resources folder beside the running program, while Unity builds
        /// the contents of every Resources folder in the project into the player.
        /// </summary>
        static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static void ClearCache() => cache.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            if (string.IsNullOrEmpty(path)) return null;
            List<string> files = Candidates(path.Replace('\\', '/').Trim('/'));
            files.Sort((a, b) => Rank(a, type).CompareTo(Rank(b, type)));
            foreach (string f in files)
            {
                if (Rank(f, type) >= 9) continue;
                Object o = LoadFile(f, type);
                if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) o = go.GetComponent(type);
                if (o != null && type.IsInstanceOfType(o)) return o;
            }
            return null;
        }

        static string Kind(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".prefab": return "prefab";
                case ".png": case ".jpg": case ".jpeg": return "image";
                case ".wav": return "audio";
                case ".meta": return "meta";
                default: return "text";
            }
        }
        // Lower is preferred; 9 means the file cannot give that type.
        static int Rank(string file, Type t)
        {
            string k = Kind(file);
            if (k == "meta") return 9;
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) return k == "prefab" ? 0 : 9;
            if (t == typeof(Sprite) || t == typeof(Texture) || t == typeof(Texture2D)) return k == "image" ? 0 : 9;
            if (t == typeof(AudioClip)) return k == "audio" ? 0 : 9;
            if (t == typeof(TextAsset)) return k == "text" ? 0 : 9;
            if (t == typeof(Object)) return k == "prefab" ? 0 : k == "image" ? 1 : k == "audio" ? 2 : 3;
            return 5;   // other asset types (Material, Mesh...): a new instance named after the file
        }

        static List<string> Candidates(string path)
        {
            var result = new List<string>();
            string dir = root;
            string[] segs = path.Split('/');
            for (int i = 0; i < segs.Length - 1; i++)
            {
                string next = Path.Combine(dir, segs[i]);
                if (!Directory.Exists(next))
                {
                    next = null;
                    if (Directory.Exists(dir))
                        foreach (string d in Directory.GetDirectories(dir))
                            if (string.Equals(Path.GetFileName(d), segs[i], StringComparison.OrdinalIgnoreCase)) { next = d; break; }
                    if (next == null) return result;
                }
                dir = next;
            }
            if (!Directory.Exists(dir)) return result;
            string stem = segs[segs.Length - 1];
            string[] files = Directory.GetFiles(dir);
            foreach (string f in files) if (Path.GetFileNameWithoutExtension(f) == stem) result.Add(f);
            if (result.Count == 0)
                foreach (string f in files)
                    if (string.Equals(Path.GetFileNameWithoutExtension(f), stem, StringComparison.OrdinalIgnoreCase)) result.Add(f);
            return result;
        }

        static Object LoadFile(string file, Type type)
        {
            string kind = Kind(file);
            string want = kind == "image" ? (type == typeof(Sprite) ? "sprite" : "texture") : kind == "text" && Rank(file, type) == 5 ? "asset:" + type.FullName : kind;
            string key = file + "|" + want;
            if (cache.TryGetValue(key, out Object o)) return o;
            string name = Path.GetFileNameWithoutExtension(file);
            switch (want)
            {
                case "prefab": o = Prefab.Parse(File.ReadAllText(file), name, file); break;
                case "texture": o = ReadPng(file, name); break;
                case "sprite": o = new Sprite { name = name }; break;
                case "audio": o = ReadWav(file, name); break;
                case "text": o = new TextAsset(File.ReadAllBytes(file)) { name = name }; break;
                default:
                    // Any other asset type comes only from a text file, as a new default instance
                    // named after the file, and none of the file's content is read, while Unity
                    // loads the asset's saved data.
                    if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
                    o = (Object)Activator.CreateInstance(type, true);
                    o.name = name;
                    break;
            }
            cache[key] = o;
            return o;
        }

        /// <summary>
        /// Only the size is taken, from the PNG header, and no pixels are kept; a JPEG, or a PNG
        /// too short for a header, gives a 0 by 0 texture in this stub, while Unity imports the
        /// real size and pixels of both.
        /// </summary>
        static Texture2D ReadPng(string file, string name)
        {
            byte[] b = File.ReadAllBytes(file);
            int w = 0, h = 0;
            if (b.Length >= 24 && b[12] == 'I' && b[13] == 'H' && b[14] == 'D' && b[15] == 'R')
            {
                w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
                h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
            }
            return new Texture2D(w, h) { name = name };
        }

        /// <summary>
        /// Only length is filled in, as the data chunk's byte count over the fmt chunk's byte rate
        /// (88200 bytes at 44100 bytes a second gives 2 s), and a file that is not RIFF/WAVE still
        /// loads as a clip of length 0; a Unity clip also carries samples, channels and frequency.
        /// </summary>
        static AudioClip ReadWav(string file, string name)
        {
            byte[] b = File.ReadAllBytes(file);
            var clip = new AudioClip { name = name };
            if (b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || Encoding.ASCII.GetString(b, 8, 4) != "WAVE") return clip;
            int byteRate = 0;
            for (int p = 12; p + 8 <= b.Length;)
            {
                string id = Encoding.ASCII.GetString(b, p, 4);
                int size = BitConverter.ToInt32(b, p + 4);
                if (id == "fmt " && p + 24 <= b.Length)
                {
                    byteRate = BitConverter.ToInt32(b, p + 16);
                }
                else if (id == "data")
                {
                    if (byteRate > 0) clip.length = (float)size / byteRate;
                }
                if (size < 0) break;
                p += 8 + size + (size & 1);
            }
            return clip;
        }
    }

    // The prefab text form (see the shared contract): "path: Component key=value ..." one object a line, root first.
    internal static class Prefab
    {
        static readonly string[] objectKeys = { "tag", "layer", "active", "position", "rotation", "scale" };
        sealed class Pending { public object target; public MemberInfo member; public Type type; public string value; public int line; }

        internal static GameObject Parse(string text, string rootName, string file)
        {
            var objects = new Dictionary<string, GameObject>();
            var pending = new List<Pending>();
            var root = new GameObject(rootName, false);
            objects[""] = root;
            string[] lines = text.Replace("\r\n", "\n").Split('\n');
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n].Trim();
                if (line.Length == 0 || line[0] == '#') continue;
                string where = file + ":" + (n + 1);
                int colon = line.IndexOf(':');
                if (colon < 0) throw new FormatException(where + ": expected 'path: ...'");
                string path = line.Substring(0, colon).Trim().Trim('/');
                GameObject go = Get(objects, path, root.m_transform is RectTransform);   // a UI root's objects are UI objects
                Component current = null;
                foreach (var tok in Tokenize(line.Substring(colon + 1), where))
                {
                    if (tok.Value == null)
                    {
                        Type t = Runtime.ResolveType(tok.Key);
                        if (t == null) throw new FormatException(where + ": unknown component type '" + tok.Key + "'");
                        current = go.AddComponentDetached(t);
                        continue;
                    }
                    string key = tok.Key, value = tok.Value;
                    if (Array.IndexOf(objectKeys, key) >= 0 && (current == null || current is Transform || Member(current.GetType(), key) == null))
                    {
                        SetObjectKey(go, key, value, where);
                        continue;
                    }
                    if (current == null) throw new FormatException(where + ": '" + key + "' is not an object key and no component precedes it");
                    MemberInfo m = Member(current.GetType(), key);
                    if (m == null) throw new FormatException(where + ": " + current.GetType().Name + " has no public field or settable property '" + key + "'");
                    Type mt = m is FieldInfo fi ? fi.FieldType : ((PropertyInfo)m).PropertyType;
                    var p = new Pending { target = current, member = m, type = mt, value = value, line = n + 1 };
                    if (IsSceneRef(mt)) pending.Add(p); else Assign(p, objects, where);
                }
            }
            foreach (Pending p in pending) Assign(p, objects, file + ":" + p.line);
            return root;
        }

        // The object at path, creating it (and any missing parents, as plain objects) at the end of its parent's children.
        static GameObject Get(Dictionary<string, GameObject> objects, string path, bool rect)
        {
            if (objects.TryGetValue(path, out GameObject go)) return go;
            int slash = path.LastIndexOf('/');
            GameObject parent = Get(objects, slash < 0 ? "" : path.Substring(0, slash), rect);
            go = new GameObject(path.Substring(slash + 1), rect);
            go.m_transform.m_parent = parent.m_transform;
            parent.m_transform.m_children.Add(go.m_transform);
            return objects[path] = go;
        }

        static MemberInfo Member(Type t, string key)
        {
            FieldInfo f = t.GetField(key, BindingFlags.Instance | BindingFlags.Public);
            if (f != null && !f.IsInitOnly) return f;
            PropertyInfo p = t.GetProperty(key, BindingFlags.Instance | BindingFlags.Public);
            return p != null && p.CanWrite && p.GetIndexParameters().Length == 0 ? p : null;
        }

        static void SetObjectKey(GameObject go, string key, string value, string where)
        {
            switch (key)
            {
                case "tag": go.tag = value; break;
                case "layer": go.layer = (int)Convert(value, typeof(int), null, where); break;
                case "active": go.SetActive((bool)Convert(value, typeof(bool), null, where)); break;
                case "position": go.m_transform.localPosition = (Vector3)Convert(value, typeof(Vector3), null, where); break;
                case "rotation": go.m_transform.localRotation = Quaternion.Euler((Vector3)Convert(value, typeof(Vector3), null, where)); break;
                case "scale": go.m_transform.localScale = (Vector3)Convert(value, typeof(Vector3), null, where); break;
            }
        }

        static bool IsSceneRef(Type t)
        {
            if (t.IsArray) return IsSceneRef(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSceneRef(t.GetGenericArguments()[0]);
            return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
        }

        static void Assign(Pending p, Dictionary<string, GameObject> objects, string where)
        {
            object v = Convert(p.value, p.type, objects, where);
            try
            {
                if (p.member is FieldInfo f) f.SetValue(p.target, v); else ((PropertyInfo)p.member).SetValue(p.target, v);
            }
            catch (TargetInvocationException e) { throw new FormatException(where + ": setting '" + p.member.Name + "' failed: " + e.InnerException?.Message, e.InnerException); }
        }

        static object Convert(string s, Type t, Dictionary<string, GameObject> objects, string where)
        {
            try
            {
                if (t == typeof(string)) return s;
                if (t == typeof(bool)) return bool.Parse(s);
                if (t.IsEnum) return Enum.Parse(t, s, true);
                if (t.IsPrimitive || t == typeof(decimal)) return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
                if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color) || t == typeof(Quaternion))
                {
                    string[] parts = s.Split(',');
                    var f = new float[4];
                    for (int i = 0; i < parts.Length && i < 4; i++) f[i] = float.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
                    if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
                    if (t == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
                    if (t == typeof(Color)) return new Color(f[0], f[1], f[2], parts.Length > 3 ? f[3] : 1f);
                    return parts.Length == 4 ? new Quaternion(f[0], f[1], f[2], f[3]) : Quaternion.Euler(f[0], f[1], f[2]);
                }
                if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
                {
                    Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                    string[] items = s.Length == 0 ? new string[0] : s.Split(';');
                    IList list = t.IsArray ? Array.CreateInstance(et, items.Length) : (IList)Activator.CreateInstance(t);
                    for (int i = 0; i < items.Length; i++)
                    {
                        object e = Convert(items[i].Trim(), et, objects, where);
                        if (t.IsArray) list[i] = e; else list.Add(e);
                    }
                    return list;
                }
                if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
                {
                    GameObject go = null;
                    if (objects != null) objects.TryGetValue(s.Trim('/'), out go);
                    if (go == null && t == typeof(GameObject)) go = Resources.Load<GameObject>(s);
                    if (go == null) throw new FormatException("no object '" + s + "' in the prefab");
                    if (t == typeof(GameObject)) return go;
                    Component c = go.GetComponent(t);
                    if (c == null) throw new FormatException("object '" + s + "' has no " + t.Name);
                    return c;
                }
                if (typeof(Object).IsAssignableFrom(t))
                {
                    if (s.Length == 0) return null;
                    Object o = Resources.Load(s, t);
                    if (o == null) Debug.LogWarning(where + ": no " + t.Name + " resource '" + s + "'");
                    return o;
                }
                return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
            }
            catch (FormatException e) when (!e.Message.StartsWith(where)) { throw new FormatException(where + ": '" + s + "' as " + t.Name + ": " + e.Message, e); }
            catch (ArgumentException e) { throw new FormatException(where + ": '" + s + "' as " + t.Name + ": " + e.Message, e); }
        }

        static List<KeyValuePair<string, string>> Tokenize(string s, string where)
        {
            var list = new List<KeyValuePair<string, string>>();
            int i = 0;
            while (i < s.Length)
            {
                if (char.IsWhiteSpace(s[i])) { i++; continue; }
                var sb = new StringBuilder();
                int eq = -1; bool quoted = false;
                while (i < s.Length && (quoted || !char.IsWhiteSpace(s[i])))
                {
                    char c = s[i];
                    if (c == '"') { quoted = !quoted; i++; continue; }
                    if (quoted && c == '\\' && i + 1 < s.Length)
                    {
                        char nx = s[i + 1];
                        sb.Append(nx == 'n' ? '\n' : nx == 't' ? '\t' : nx);
                        i += 2; continue;
                    }
                    if (!quoted && c == '=' && eq < 0) eq = sb.Length;
                    sb.Append(c); i++;
                }
                if (quoted) throw new FormatException(where + ": unterminated quote");
                string tok = sb.ToString();
                list.Add(eq < 0 ? new KeyValuePair<string, string>(tok, null) : new KeyValuePair<string, string>(tok.Substring(0, eq), tok.Substring(eq + 1)));
            }
            return list;
        }
    }
}
