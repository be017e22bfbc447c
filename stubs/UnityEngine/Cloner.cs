// Stand-in for the Unity engine's Instantiate: copies a GameObject with its children and components as the
// engine's serializer does. Public serializable fields of scripts (with their lists, arrays and [Serializable]
// values) and the state of engine components are copied; references into the copied hierarchy point at the
// copies; other fields keep their initial values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // Engine state held outside an Object (such as an animation state) that a copy must not share.
    internal interface IEngineCopy
    {
        object Copy();
    }

    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        private static readonly Assembly s_Engine = typeof(Object).Assembly;

        internal static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                Component from = pair.Key as Component;
                if (from != null)
                    CopyFields(from, (Component)pair.Value, map);
            }
            Engine.AddRoot(copy);
            foreach (GameObject g in Engine.Tree(copy))
                foreach (Component c in g.m_Components)
                    Engine.Register(c);
            if (copy.activeInHierarchy)
                Engine.AwakeTree(copy);
            return original is GameObject ? (Object)copy : map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            bool asset = GameObject.s_CreatingAsset;
            GameObject.s_CreatingAsset = true;
            GameObject copy = new GameObject(source.name);
            GameObject.s_CreatingAsset = asset;
            copy.m_InScene = true;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = copy;
            map[source.m_Transform] = copy.m_Transform;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                    continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.AttachComponent(nc);
                map[c] = nc;
            }
            if (parent != null)
            {
                copy.m_Transform.m_Parent = parent;
                parent.m_Children.Add(copy.m_Transform);
            }
            foreach (Transform child in source.m_Transform.m_Children)
                CopyTree(child.m_GameObject, copy.m_Transform, map);
            return copy;
        }

        private static FieldInfo[] Fields(Type type)
        {
            lock (s_Fields)
            {
                FieldInfo[] fields;
                if (s_Fields.TryGetValue(type, out fields))
                    return fields;
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsLiteral || f.IsInitOnly && t.Assembly != s_Engine || f.IsNotSerialized)
                            continue;
                        // Fields of game scripts are copied only when public; Unity also copies
                        // private fields marked [SerializeField], which keep their initial values
                        // here.
                        if (t.Assembly == s_Engine)
                        {
                            if (IsBookkeeping(f))
                                continue;
                        }
                        else if (!f.IsPublic || !IsSerializable(f.FieldType))
                            continue;
                        list.Add(f);
                    }
                }
                fields = list.ToArray();
                s_Fields[type] = fields;
                return fields;
            }
        }

        private static bool IsBookkeeping(FieldInfo f)
        {
            Type d = f.DeclaringType;
            return d == typeof(Component) || d == typeof(MonoBehaviour) || f.Name == "m_Parent" || f.Name == "m_Children" || f.FieldType == typeof(Coroutine);
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializable(t.GetGenericArguments()[0]);
            if (t.IsValueType && t.Assembly == s_Engine)
                return true;
            return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType && !t.IsInterface && !t.IsAbstract;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        internal static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            // A null array, list or serializable-class field stays null here, whereas Unity's
            // serializer puts an empty array or list, or a new instance, in its place.
            if (value == null)
                return null;
            Object o = value as Object;
            if (o != null)
            {
                Object mapped;
                return map != null && map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string)
                return value;
            if (t.IsArray)
            {
                Array src = (Array)value;
                Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                    dst.SetValue(CopyValue(src.GetValue(i), map), i);
                return dst;
            }
            if (value is IList && t.IsGenericType)
            {
                IList dst = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                    dst.Add(CopyValue(item, map));
                return dst;
            }
            // Structs are returned whole, so any reference inside one still points at the
            // original; Unity also maps such references into the copied hierarchy.
            if (t.IsValueType)
                return value;
            if (value is IEngineCopy)
                return ((IEngineCopy)value).Copy();
            if (t.Assembly == s_Engine || !t.IsSerializable)
                return value;
            object copy = Activator.CreateInstance(t, true);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (IsSerializable(f.FieldType) && !f.IsInitOnly)
                    f.SetValue(copy, CopyValue(f.GetValue(value), map));
            return copy;
        }
    }
}
