// Stand-in for the Unity engine's Resources: reads the Resources folder next to the assemblies.
// A prefab is an XML file holding one <GameObject> element (see the README); a text asset is a plain file;
// an audio clip is a .wav file; a sprite is an image file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string m_Text;
        internal TextAsset(string text) { m_Text = text; }
        public string text { get { return m_Text; } }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
        private readonly float m_Length;
        internal AudioClip(float length) { m_Length = length; }
        public float length { get { return m_Length; } }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        private static Dictionary<string, Type> s_ComponentTypes;

        public static string Folder
        {
            get { return Environment.GetEnvironmentVariable("KINGDOM_RESOURCES") ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.Name;
            lock (s_Cache)
            {
                Object cached;
                if (s_Cache.TryGetValue(key, out cached))
                    return cached;
                Object loaded = LoadFile(path, systemTypeInstance);
                s_Cache[key] = loaded;
                return loaded;
            }
        }

        public static Object[] LoadAll(string path)
        {
            string dir = Path.Combine(Folder, path);
            if (!Directory.Exists(dir))
                return new Object[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Path.GetRelativePath(Folder, f).Replace('\\', '/'))
                .Select(f => Load(f.Substring(0, f.Length - Path.GetExtension(f).Length)))
                .Where(o => o != null)
                .ToArray();
        }

        private static Object LoadFile(string path, Type type)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
            string file = Path.GetFileName(path);
            if (!Directory.Exists(dir))
                return null;
            foreach (string candidate in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
            {
                if (Path.GetFileNameWithoutExtension(candidate) != file)
                    continue;
                Object o = Read(candidate, path, type);
                if (o != null)
                    return o;
            }
            return null;
        }

        private static Object Read(string file, string path, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Object result = null;
            // Only .wav, .png, .jpg, .xml and .txt files are read here, and any other extension
            // gives null, whereas Unity also loads files such as .json, .bytes or .csv as a
            // TextAsset. An image here always gives a Sprite with no members, where an untyped
            // Unity load of an image gives a Texture2D.
            if (ext == ".wav")
                result = ReadWav(file);
            else if (ext == ".png" || ext == ".jpg")
                result = new Sprite();
            else if (ext == ".xml" || ext == ".txt")
            {
                string text = File.ReadAllText(file);
                // Unlike Unity, where a .txt or .xml file always loads as a TextAsset, a file here
                // whose text begins with <GameObject is built as a prefab. It loads as a TextAsset
                // only when TextAsset itself is the requested type.
                if (type != typeof(TextAsset) && text.TrimStart().StartsWith("<GameObject", StringComparison.Ordinal))
                    result = Prefabs.Build(XElement.Parse(text), path);
                else
                    result = new TextAsset(text);
            }
            if (result == null || !type.IsInstanceOfType(result))
                return null;
            result.name = Path.GetFileNameWithoutExtension(file);
            return result;
        }

        private static AudioClip ReadWav(string file)
        {
            byte[] data = File.ReadAllBytes(file);
            int channels = BitConverter.ToInt16(data, 22);
            int rate = BitConverter.ToInt32(data, 24);
            int bits = BitConverter.ToInt16(data, 34);
            int pos = 12;
            int dataSize = 0;
            while (pos + 8 <= data.Length)
            {
                string id = System.Text.Encoding.ASCII.GetString(data, pos, 4);
                int size = BitConverter.ToInt32(data, pos + 4);
                if (id == "data")
                {
                    dataSize = size;
                    break;
                }
                pos += 8 + size;
            }
            return new AudioClip(dataSize / (float)(rate * channels * Math.Max(1, bits / 8)));
        }

        internal static Type ComponentType(string name)
        {
            lock (s_Cache)
            {
                if (s_ComponentTypes == null)
                {
                    s_ComponentTypes = new Dictionary<string, Type>();
                    foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a == typeof(Object).Assembly ? 0 : 1))
                    {
                        Type[] types;
                        try { types = a.GetTypes(); }
                        catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                        foreach (Type t in types)
                            if (typeof(Component).IsAssignableFrom(t) && !s_ComponentTypes.ContainsKey(t.Name))
                                s_ComponentTypes[t.Name] = t;
                    }
                }
                Type found;
                if (!s_ComponentTypes.TryGetValue(name, out found))
                    throw new InvalidDataException("No component class named " + name);
                return found;
            }
        }
    }

    // Builds a prefab asset from its XML, a variant (prefab="PATH") on top of its base.
    internal static class Prefabs
    {
        internal static GameObject Build(XElement root, string path)
        {
            XElement merged = Merge(root);
            List<KeyValuePair<Component, XElement>> pending = new List<KeyValuePair<Component, XElement>>();
            bool asset = GameObject.s_CreatingAsset;
            GameObject.s_CreatingAsset = true;
            GameObject go;
            try
            {
                go = Create(merged, null, pending);
            }
            finally
            {
                GameObject.s_CreatingAsset = asset;
            }
            foreach (KeyValuePair<Component, XElement> p in pending)
                foreach (XElement field in p.Value.Elements())
                    SetMember(p.Key, field, go);
            return go;
        }

        private static XElement Merge(XElement element)
        {
            XAttribute basePath = element.Attribute("prefab");
            if (basePath == null)
                return element;
            string file = Path.Combine(Resources.Folder, basePath.Value + ".xml");
            XElement result = new XElement(Merge(XElement.Parse(File.ReadAllText(file))));
            MergeInto(result, element);
            return result;
        }

        private static void MergeInto(XElement target, XElement over)
        {
            foreach (XAttribute a in over.Attributes())
                if (a.Name != "prefab")
                    target.SetAttributeValue(a.Name, a.Value);
            foreach (XElement e in over.Elements())
            {
                if (e.Name == "GameObject")
                {
                    XElement child = target.Elements("GameObject").FirstOrDefault(c => (string)c.Attribute("name") == (string)e.Attribute("name"));
                    if (child == null)
                        target.Add(new XElement(e));
                    else
                        MergeInto(child, e);
                    continue;
                }
                XElement comp = target.Elements(e.Name).FirstOrDefault();
                if (comp == null)
                {
                    target.Add(new XElement(e));
                    continue;
                }
                foreach (XElement field in e.Elements())
                {
                    XElement old = comp.Element(field.Name);
                    if (old != null)
                        old.ReplaceWith(new XElement(field));
                    else
                        comp.Add(new XElement(field));
                }
            }
        }

        private static GameObject Create(XElement e, Transform parent, List<KeyValuePair<Component, XElement>> pending)
        {
            GameObject go = new GameObject((string)e.Attribute("name") ?? "GameObject");
            go.tag = (string)e.Attribute("tag") ?? "Untagged";
            go.layer = (int?)e.Attribute("layer") ?? 0;
            go.m_ActiveSelf = ParseBool((string)e.Attribute("active") ?? "1");
            if (parent != null)
                go.transform.SetParent(parent, false);
            foreach (XElement c in e.Elements())
            {
                if (c.Name == "GameObject")
                    continue;
                Component comp = c.Name == "Transform" ? go.transform : go.AddComponent(Resources.ComponentType(c.Name.LocalName));
                pending.Add(new KeyValuePair<Component, XElement>(comp, c));
            }
            foreach (XElement child in e.Elements("GameObject"))
                Create(child, go.transform, pending);
            return go;
        }

        private static void SetMember(object target, XElement e, GameObject root)
        {
            Type t = target.GetType();
            FieldInfo f = t.GetField(e.Name.LocalName, BindingFlags.Instance | BindingFlags.Public);
            if (f != null)
            {
                f.SetValue(target, Parse(f.FieldType, e, root));
                return;
            }
            PropertyInfo p = t.GetProperty(e.Name.LocalName, BindingFlags.Instance | BindingFlags.Public);
            if (p == null || !p.CanWrite)
                throw new InvalidDataException(t.Name + " has no public field " + e.Name.LocalName);
            p.SetValue(target, Parse(p.PropertyType, e, root));
        }

        private static bool ParseBool(string s) { return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase); }

        private static float[] Numbers(string s)
        {
            return s.Split(new[] { ' ', ',', '(', ')' }, StringSplitOptions.RemoveEmptyEntries).Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
        }

        internal static object Parse(Type type, XElement e, GameObject root)
        {
            string s = e.Value.Trim();
            if (type == typeof(bool))
                return ParseBool(s);
            if (type == typeof(string))
                return e.Value;
            if (type.IsEnum)
                return Enum.Parse(type, s, true);
            if (type.IsPrimitive)
                return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
            if (type == typeof(Vector3))
            {
                float[] n = Numbers(s);
                return new Vector3(n[0], n[1], n[2]);
            }
            if (type == typeof(Vector2))
            {
                float[] n = Numbers(s);
                return new Vector2(n[0], n[1]);
            }
            if (type == typeof(Quaternion))
                return Quaternion.Euler(Parse(typeof(Vector3), e, root) is Vector3 v ? v : Vector3.zero);
            if (type == typeof(Color))
            {
                float[] n = Numbers(s);
                return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
            }
            if (type.IsArray)
            {
                Type et = type.GetElementType();
                object[] items = e.Elements().Select(x => Parse(et, x, root)).ToArray();
                Array a = Array.CreateInstance(et, items.Length);
                Array.Copy(items, a, items.Length);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.GetGenericArguments()[0];
                System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (XElement x in e.Elements())
                    list.Add(Parse(et, x, root));
                return list;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (s.Length == 0)
                    return null;
                Transform found = s == "." ? root.transform : root.transform.Find(s);
                if (found != null)
                    return type == typeof(GameObject) ? (object)found.gameObject : (type == typeof(Transform) ? found : found.gameObject.GetComponent(type));
                Object asset = Resources.Load(s, type == typeof(Object) ? typeof(Object) : type);
                if (asset == null)
                    throw new InvalidDataException("No object or resource " + s + " for " + e.Name);
                return asset;
            }
            object value = Activator.CreateInstance(type, true);
            foreach (XElement x in e.Elements())
                SetMember(value, x, root);
            return value;
        }
    }
}
