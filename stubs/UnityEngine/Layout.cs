// Stand-in for Unity's engine API (assets): a plain stand-in, not an engine. Asset bundles are
// folders, prefabs and scenes are plain-text layout files, art is blank named placeholders.
//
// ============================== THE LAYOUT FORMAT ==============================
// A layout file (NAME.layout) describes one prefab (a bundle folder, e.g. assets/ui/MainUI.layout)
// or one scene (assets/scene/NAME.layout). It is UTF-8 text:
//
//   # stand-in layout: <what this is>          <- first line; lines starting with # are comments
//   path | components | position | size | tag | active
//
// One line is one node (a GameObject). Empty lines are skipped. Fields are separated by '|';
// trailing fields may be left out.
//   path        The node's path, names joined by '/'. A path without '/' is a root; any other
//               node's parent is the path without its last name, which must be on an earlier
//               line (when two nodes share a path, children go to the latest one). A prefab has
//               one root (its first line); a scene may have several. Wrap the path in double
//               quotes to keep spaces at the ends of names: "View/AdvRateBg /Text".
//   components  Components separated by ';', each a type name, optionally with settings:
//                 Image(color=[1,1,1,1], raycastTarget=false); Button
//               Type names are simple class names (or full names) of stand-in types or of the
//               game's own types (found in EngineHost.RegisterAssembly'd assemblies and in every
//               loaded assembly). They are added in order; RequireComponent is honoured. Three
//               pseudo-names set members of what already exists instead of adding anything:
//               GameObject(layer=5), Transform(localEulerAngles=[30,45,0], localScale=[2,2,2]),
//               RectTransform(pivot=[0,1]) (a node without a size becomes a RectTransform).
//   position    The local position "x,y,z" (missing numbers are 0; empty is 0,0,0).
//   size        "w,h": the node gets a RectTransform of that size (pivot 0.5,0.5; its local
//               position is its centre); empty: a plain Transform.
//   tag         The GameObject tag (empty: Untagged).
//   active      1/0 or true/false (empty: 1), the node's own activeSelf.
//
// Settings are name=value, separated by ',' ; a name is a field or a settable property (public
// or not, searched up the class chain; then case-insensitively; then "m_" + name). Values:
//   numbers 1, -2.5 | bools true/false/1/0 | enums by name or number, flags joined with '|'
//   strings as they are, or "quoted" (use quotes for ',', ';', '|', '(', ')', brackets, or spaces
//     at the ends; escapes \" \\ \n \t inside quotes)
//   bracketed lists [a,b,c] (items separated by ',' and/or spaces; nested lists allowed):
//     Vector2/3/4 [x,y,z], Quaternion [x,y,z] (Euler degrees) or [x,y,z,w], Color [r,g,b] or
//     [r,g,b,a] (0..1) or #RRGGBB[AA], Color32 [r,g,b,a] (0..255), Rect [x,y,w,h],
//     Bounds [cx,cy,cz,sx,sy,sz], AnimationCurve [t:v t:v ...] (linear between keys),
//     arrays and List<T> [item item ...]
//   references to nodes of the same file: @path (same path form as the first field) for a
//     GameObject, a Transform/RectTransform, or a component of the field's type on that node
//   other engine objects (Sprite, Material, AudioClip, Texture, Shader...): their name, giving a
//     blank placeholder of that name;  null  for none.
// Components of a prefab do not wake (no Awake/OnEnable) until it is instantiated; a scene's wake
// when the scene is loaded.
//
// Asset names: AssetBundle.LoadFromFile(path) takes a folder (a ".unity3d"-like extension and a
// leading "assets/" in the bundle name under streamingAssetsPath are tolerated). In it,
// LoadAsset(name): NAME.layout gives a prefab GameObject (or a component of its root); NAME.txt
// (also .csv .json .xml .bytes) a TextAsset; names match case-insensitively, with or without
// the extension or a folder prefix. Any name asked for as another engine type (Sprite, Material,
// AudioClip, Texture...) gives a blank placeholder of that type and name, the same object each time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    internal static class LayoutLoader
    {
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        internal static readonly List<Assembly> s_Assemblies = new List<Assembly>();
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>Builds the file's nodes under a new detached, inactive holder and returns the roots.</summary>
        internal static List<GameObject> Build(string file, out GameObject holder)
        {
            holder = new GameObject(Path.GetFileNameWithoutExtension(file), false, null) { m_ActiveSelf = false };
            var nodes = new Dictionary<string, GameObject>();
            var roots = new List<GameObject>();
            var settings = new List<(object target, string key, string value, string where)>();
            var lines = File.ReadAllLines(file);
            for (int i = 0; i < lines.Length; i++)
            {
                var line = lines[i].Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                string where = $"{Path.GetFileName(file)}:{i + 1}";
                var f = Split(line, '|');
                string Field(int k) => f.Count > k ? f[k].Trim() : "";
                var path = Unquote(Field(0));
                int slash = path.LastIndexOf('/');
                var parent = holder.m_Transform;
                if (slash >= 0)
                {
                    if (!nodes.TryGetValue(path.Substring(0, slash), out var pg)) { Debug.LogError($"{where}: no parent node '{path.Substring(0, slash)}'."); continue; }
                    parent = pg.m_Transform;
                }
                var go = new GameObject(slash < 0 ? path : path.Substring(slash + 1), Field(3).Length > 0, parent);
                nodes[path] = go;
                if (slash < 0) roots.Add(go);
                if (Field(2).Length > 0) go.m_Transform.m_LocalPosition = (Vector3)Convert(Field(2), typeof(Vector3), null);
                if (Field(3).Length > 0) ((RectTransform)go.m_Transform).m_SizeDelta = (Vector2)Convert(Field(3), typeof(Vector2), null);
                if (Field(4).Length > 0) go.tag = Unquote(Field(4));
                if (Field(5).Length > 0) go.m_ActiveSelf = Field(5) == "1" || Field(5).Equals("true", StringComparison.OrdinalIgnoreCase);
                foreach (var item in Split(Field(1), ';'))
                {
                    var it = item.Trim();
                    if (it.Length == 0) continue;
                    int p = it.IndexOf('(');
                    var typeName = (p < 0 ? it : it.Substring(0, p)).Trim();
                    object target;
                    if (typeName == "GameObject") target = go;
                    else if (typeName == "Transform") target = go.m_Transform;
                    else if (typeName == "RectTransform") target = go.AddComponent<RectTransform>();
                    else
                    {
                        var type = FindType(typeName);
                        if (type == null) { Debug.LogError($"{where}: no component type '{typeName}'."); continue; }
                        target = go.AddComponent(type);
                        if (target is UI.Selectable s && s.targetGraphic == null) s.targetGraphic = go.GetComponent<UI.Graphic>();
                    }
                    if (p < 0) continue;
                    int close = it.LastIndexOf(')');
                    foreach (var arg in Split(it.Substring(p + 1, (close > p ? close : it.Length) - p - 1), ','))
                    {
                        int eq = arg.IndexOf('=');
                        if (arg.Trim().Length == 0) continue;
                        if (eq < 0) { Debug.LogError($"{where}: setting '{arg.Trim()}' has no '='."); continue; }
                        settings.Add((target, arg.Substring(0, eq).Trim(), arg.Substring(eq + 1).Trim(), where));
                    }
                }
            }
            foreach (var (target, key, value, where) in settings)
            {
                try
                {
                    var (type, set) = Member(target.GetType(), key);
                    if (type == null) { Debug.LogError($"{where}: {target.GetType().Name} has no settable '{key}'."); continue; }
                    set(target, Convert(value, type, nodes));
                }
                catch (Exception e) { Debug.LogError($"{where}: cannot set '{key}' to '{value}': {e.Message}"); }
            }
            return roots;
        }

        static (Type, Action<object, object>) Member(Type type, string key)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (var (name, ignoreCase) in new[] { (key, false), (key, true), ("m_" + key, true) })
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    var flags = ignoreCase ? all | BindingFlags.IgnoreCase : all;
                    var p = t.GetProperty(name, flags);
                    if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0) return (p.PropertyType, (o, v) => p.SetValue(o, v));
                    var f = t.GetField(name, flags);
                    if (f != null && !f.IsLiteral) return (f.FieldType, (o, v) => f.SetValue(o, v));
                }
            return (null, null);
        }

        internal static Type FindType(string name)
        {
            if (s_Types.TryGetValue(name, out var hit) && hit != null) return hit;
            Type found = Search(name);
            if (found == null)
            {
                foreach (var an in (Assembly.GetEntryAssembly()?.GetReferencedAssemblies() ?? new AssemblyName[0]))
                    try { Assembly.Load(an); } catch { }
                found = Search(name);
            }
            return s_Types[name] = found;
        }
        static Type Search(string name)
        {
            var asms = new[] { typeof(LayoutLoader).Assembly }.Concat(s_Assemblies).Concat(AppDomain.CurrentDomain.GetAssemblies()).Distinct()
                .Where(a => !a.IsDynamic && !a.FullName.StartsWith("System") && !a.FullName.StartsWith("Microsoft"));
            foreach (var a in asms)
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                var t = types.FirstOrDefault(x => (x.FullName == name || x.Name == name) && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract);
                if (t != null) return t;
            }
            return null;
        }

        // ---------------- values ----------------
        static object Convert(string raw, Type type, Dictionary<string, GameObject> nodes)
        {
            raw = raw.Trim();
            if (raw == "null" && !type.IsValueType) return null;
            if (type == typeof(string)) return Unquote(raw);
            if (type == typeof(bool)) return raw == "1" || raw.Equals("true", StringComparison.OrdinalIgnoreCase);
            if (type.IsEnum)
            {
                long v = 0;
                foreach (var part in Unquote(raw).Split('|'))
                    v |= long.TryParse(part.Trim(), NumberStyles.Integer, Inv, out var n) ? n : System.Convert.ToInt64(Enum.Parse(type, part.Trim(), true));
                return Enum.ToObject(type, v);
            }
            if (type.IsPrimitive || type == typeof(decimal)) return System.Convert.ChangeType(double.Parse(Unquote(raw), Inv), type, Inv);
            if (type == typeof(Vector2)) { var n = Nums(raw, 2); return new Vector2(n[0], n[1]); }
            if (type == typeof(Vector3)) { var n = Nums(raw, 3); return new Vector3(n[0], n[1], n[2]); }
            if (type == typeof(Vector4)) { var n = Nums(raw, 4); return new Vector4(n[0], n[1], n[2], n[3]); }
            if (type == typeof(Quaternion)) { var it = Items(raw); var n = Nums(raw, 4); return it.Count == 4 ? new Quaternion(n[0], n[1], n[2], n[3]) : Quaternion.Euler(n[0], n[1], n[2]); }
            if (type == typeof(Color) || type == typeof(Color32))
            {
                Color c;
                if (raw.StartsWith("#"))
                {
                    var h = raw.Substring(1); byte B(int k) => byte.Parse(h.Substring(k, 2), NumberStyles.HexNumber);
                    c = new Color32(B(0), B(2), B(4), h.Length >= 8 ? B(6) : (byte)255);
                }
                else if (type == typeof(Color32)) { var n = Nums(raw, 4, 255f); c = new Color32((byte)n[0], (byte)n[1], (byte)n[2], (byte)n[3]); }
                else { var n = Nums(raw, 4, 1f); c = new Color(n[0], n[1], n[2], n[3]); }
                return type == typeof(Color32) ? (object)(Color32)c : c;
            }
            if (type == typeof(Rect)) { var n = Nums(raw, 4); return new Rect(n[0], n[1], n[2], n[3]); }
            if (type == typeof(Bounds)) { var n = Nums(raw, 6); return new Bounds(new Vector3(n[0], n[1], n[2]), new Vector3(n[3], n[4], n[5])); }
            if (type == typeof(AnimationCurve))
            {
                var keys = Items(raw).Select(k => k.Split(':')).Select(k => new Keyframe(float.Parse(k[0], Inv), float.Parse(k[1], Inv))).OrderBy(k => k.time).ToArray();
                for (int i = 0; i < keys.Length; i++)
                {
                    if (i > 0) keys[i].inTangent = (keys[i].value - keys[i - 1].value) / (keys[i].time - keys[i - 1].time);
                    if (i < keys.Length - 1) keys[i].outTangent = (keys[i + 1].value - keys[i].value) / (keys[i + 1].time - keys[i].time);
                }
                return new AnimationCurve(keys);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (raw.StartsWith("@"))
                {
                    var path = Unquote(raw.Substring(1));
                    if (nodes == null || !nodes.TryGetValue(path, out var node)) throw new ArgumentException($"no node '{path}'");
                    if (type.IsAssignableFrom(typeof(GameObject))) return node;
                    if (type.IsInstanceOfType(node.transform)) return node.transform;
                    return node.GetComponent(type) ?? throw new ArgumentException($"node '{path}' has no {type.Name}");
                }
                if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) throw new ArgumentException("a node reference must be written @path");
                return AssetBundle.Placeholder(type, Unquote(raw));
            }
            if (type.IsArray)
            {
                var items = Items(raw); var et = type.GetElementType();
                var a = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(Convert(items[i], et, nodes), i);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (var item in Items(raw)) l.Add(Convert(item, type.GetGenericArguments()[0], nodes));
                return l;
            }
            throw new ArgumentException($"values of type {type.Name} cannot be written in a layout");
        }

        static float[] Nums(string raw, int count, float alpha = 0f)
        {
            var r = new float[count];
            r[count - 1] = alpha;
            var items = Items(raw);
            for (int i = 0; i < items.Count && i < count; i++) r[i] = float.Parse(items[i], Inv);
            return r;
        }

        // Items of a value: the outer [ ] removed, split on ',' and spaces outside quotes and brackets.
        static List<string> Items(string raw)
        {
            raw = raw.Trim();
            if (raw.StartsWith("[") && raw.EndsWith("]")) raw = raw.Substring(1, raw.Length - 2);
            var r = new List<string>();
            foreach (var part in Split(raw, ',')) r.AddRange(Split(part, ' ').Select(s => s.Trim()).Where(s => s.Length > 0));
            return r;
        }

        // Splits on sep outside "quotes", (parentheses) and [brackets].
        internal static List<string> Split(string s, char sep)
        {
            var r = new List<string>(); var cur = new StringBuilder();
            int depth = 0; bool quote = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (quote) { cur.Append(c); if (c == '\\' && i + 1 < s.Length) cur.Append(s[++i]); else if (c == '"') quote = false; continue; }
                if (c == '"') quote = true;
                else if (c == '(' || c == '[') depth++;
                else if (c == ')' || c == ']') depth--;
                else if (c == sep && depth == 0) { r.Add(cur.ToString()); cur.Clear(); continue; }
                cur.Append(c);
            }
            r.Add(cur.ToString());
            return r;
        }

        internal static string Unquote(string s)
        {
            s = s.Trim();
            if (s.Length < 2 || s[0] != '"' || s[s.Length - 1] != '"') return s;
            var b = new StringBuilder();
            for (int i = 1; i < s.Length - 1; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length - 1)
                {
                    c = s[++i];
                    b.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c);
                }
                else b.Append(c);
            }
            return b.ToString();
        }
    }

    /// <summary>A bundle is a folder of assets (see the top of this file).</summary>
    public sealed class AssetBundle : Object
    {
        static readonly Dictionary<string, AssetBundle> s_Loaded = new Dictionary<string, AssetBundle>();
        static readonly Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>();
        static readonly string[] TextExtensions = { ".txt", ".csv", ".json", ".xml", ".bytes", ".html", ".htm", ".yaml", ".fnt" };
        string m_Dir;
        string[] m_Files;
        readonly Dictionary<string, Object> m_Cache = new Dictionary<string, Object>();
        readonly List<GameObject> m_Holders = new List<GameObject>();
        AssetBundle() { }

        internal static void ResetAll() { s_Loaded.Clear(); s_Placeholders.Clear(); }

        public static AssetBundle LoadFromFile(string path)
        {
            var dir = Resolve(path);
            if (dir == null) { Debug.LogError($"Unable to open archive file: {path}"); return null; }
            if (s_Loaded.ContainsKey(dir))
            {
                Debug.LogError($"The AssetBundle '{path}' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            var root = Path.GetFullPath(EngineHost.AssetsRoot);
            var b = new AssetBundle { m_Dir = dir, m_Files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories) };
            b.name = dir.StartsWith(root) ? dir.Substring(root.Length).Trim('/', '\\').Replace('\\', '/') : Path.GetFileName(dir);
            s_Loaded[dir] = b;
            return b;
        }
        static string Resolve(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            var full = Path.GetFullPath(path);
            var tries = new List<string> { full, Path.ChangeExtension(full, null) };
            var root = Path.GetFullPath(EngineHost.AssetsRoot).TrimEnd('/', '\\');
            if (full.StartsWith(root + Path.DirectorySeparatorChar))
            {
                var rest = full.Substring(root.Length + 1);
                if (rest.StartsWith("assets" + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                {
                    var p = Path.Combine(root, rest.Substring(7));
                    tries.Add(p); tries.Add(Path.ChangeExtension(p, null));
                }
            }
            return tries.FirstOrDefault(Directory.Exists);
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            s_Loaded.Remove(m_Dir);
            if (unloadAllLoadedObjects) { foreach (var h in m_Holders) DestroyImmediate(h); foreach (var o in m_Cache.Values) o.m_Destroyed = true; }
            m_Cache.Clear(); m_Holders.Clear();
            m_Destroyed = true;
        }

        string FindFile(string name, IEnumerable<string> extensions)
        {
            var n = name.Replace('\\', '/');
            n = n.Substring(n.LastIndexOf('/') + 1);
            var exts = extensions.ToArray();
            return m_Files.FirstOrDefault(f => exts.Contains(Path.GetExtension(f).ToLowerInvariant()) &&
                (Path.GetFileName(f).Equals(n, StringComparison.OrdinalIgnoreCase) || Path.GetFileNameWithoutExtension(f).Equals(n, StringComparison.OrdinalIgnoreCase)));
        }
        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;
        public Object LoadAsset(string name, Type type)
        {
            if (m_Destroyed) throw new MissingReferenceException("The AssetBundle has been unloaded.");
            if (string.IsNullOrEmpty(name)) return null;
            if (type == null) type = typeof(Object);
            bool prefabType = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (prefabType)
            {
                var layout = FindFile(name, new[] { ".layout" });
                if (layout != null)
                {
                    if (!m_Cache.TryGetValue(layout, out var prefab) || prefab == null)
                    {
                        var roots = LayoutLoader.Build(layout, out var holder);
                        m_Holders.Add(holder);
                        prefab = roots.FirstOrDefault();
                        if (prefab == null) return null;
                        prefab.name = Path.GetFileNameWithoutExtension(layout);
                        m_Cache[layout] = prefab;
                    }
                    return typeof(Component).IsAssignableFrom(type) ? ((GameObject)prefab).GetComponent(type) : prefab;
                }
            }
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                var text = FindFile(name, TextExtensions);
                if (text == null) return null;
                if (!m_Cache.TryGetValue(text, out var asset) || asset == null)
                    m_Cache[text] = asset = new TextAsset(File.ReadAllText(text)) { m_Bytes = File.ReadAllBytes(text), name = Path.GetFileNameWithoutExtension(text) };
                return asset;
            }
            if (prefabType || type == typeof(AssetBundle)) return null;
            var key = type.FullName + "|" + name.ToLowerInvariant();
            if (!m_Cache.TryGetValue(key, out var ph) || ph == null) m_Cache[key] = ph = NewPlaceholder(type, name);
            return ph;
        }

        internal static Object Placeholder(Type type, string name)
        {
            var key = type.FullName + "|" + name;
            if (!s_Placeholders.TryGetValue(key, out var o) || o == null) s_Placeholders[key] = o = NewPlaceholder(type, name);
            return o;
        }
        static Object NewPlaceholder(Type type, string name)
        {
            if (type == typeof(Shader)) return Shader.Find(name);
            if (type.IsAbstract || type == typeof(Object)) type = typeof(Texture2D).IsAssignableFrom(type) || type == typeof(Texture) ? typeof(Texture2D) : throw new ArgumentException($"no placeholder for {type.Name}");
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }
    }

    public class TextAsset : Object
    {
        readonly string m_Text;
        internal byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text ?? ""; }
        public string text => m_Text;
        public byte[] bytes => m_Bytes ?? Encoding.UTF8.GetBytes(m_Text);
        public override string ToString() => m_Text;
    }

    public sealed class Sprite : Object { internal Sprite() { } }
    public sealed class AudioClip : Object { internal AudioClip() { } public float length => 0f; }
    public class Texture : Object { public virtual int width { get; set; } = 1; public virtual int height { get; set; } = 1; }
    public sealed class Texture2D : Texture { internal Texture2D() { } public Texture2D(int width, int height) { this.width = width; this.height = height; } }
    public sealed class RenderTexture : Texture { public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; } public int depth { get; set; } }

    public sealed class Shader : Object
    {
        internal static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        Shader() { }
        /// <summary>A named placeholder shader, the same one for the same name.</summary>
        public static Shader Find(string name)
        {
            if (!s_Shaders.TryGetValue(name, out var s) || s == null) s_Shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    /// <summary>A property bag: what is set is what is read back.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        internal Material() { shader = Shader.Find("Standard"); }
        internal override Object CloneAsset() { var m = new Material(shader) { name = name }; foreach (var kv in m_Props) m.m_Props[kv.Key] = kv.Value; return m; }
        public Material(Shader shader) { this.shader = shader; }
        public Shader shader { get; set; }
        T Get<T>(string n) => m_Props.TryGetValue(n, out var v) && v is T t ? t : default;
        public void SetFloat(string name, float value) => m_Props[name] = value;
        public float GetFloat(string name) => Get<float>(name);
        public void SetVector(string name, Vector4 value) => m_Props[name] = value;
        public Vector4 GetVector(string name) => Get<Vector4>(name);
        public void SetColor(string name, Color value) => m_Props[name] = value;
        public Color GetColor(string name) => Get<Color>(name);
    }

    /// <summary>Blit records what it was given (see LastBlit*), there is nothing to draw.</summary>
    public static class Graphics
    {
        public static int BlitCount { get; private set; }
        public static Texture LastBlitSource { get; private set; }
        public static RenderTexture LastBlitDestination { get; private set; }
        public static Material LastBlitMaterial { get; private set; }
        internal static void Reset() { BlitCount = 0; LastBlitSource = null; LastBlitDestination = null; LastBlitMaterial = null; }
        public static void Blit(Texture source, RenderTexture dest) => Blit(source, dest, null, -1);
        public static void Blit(Texture source, RenderTexture dest, Material mat) => Blit(source, dest, mat, -1);
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
        {
            BlitCount++; LastBlitSource = source; LastBlitDestination = dest; LastBlitMaterial = mat;
        }
    }
}
