// Stand-in for the Unity engine's object model: Object (fake null, Instantiate, Destroy), GameObject,
// Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;
        private string m_Name = "";

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public static implicit operator bool(Object exists) { return !ReferenceEquals(exists, null) && !exists.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.m_Destroyed;
            bool yNull = ReferenceEquals(y, null) || y.m_Destroyed;
            if (xNull || yNull)
                return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && !this; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name; }

        public static Object Instantiate(Object original)
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            return Cloner.Instantiate(original);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (!obj)
                return;
            Engine.ScheduleDestroy(obj, t);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_InScene;
        private string m_Tag = "Untagged";

        // Set while Resources builds a prefab, so its objects stay out of the scene.
        [ThreadStatic] internal static bool s_CreatingAsset;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            m_InScene = !s_CreatingAsset;
            if (m_InScene)
                Engine.AddRoot(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted here; Unity throws when the tag is not defined in the project.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }
        /// <summary>
        /// Any number is accepted here; Unity only allows layers 0 to 31 and logs an error for
        /// others.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf)
                        return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
                return;
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            if (!m_InScene)
                return;
            if (wasActive && !value)
                Engine.OnDeactivated(this);
            else if (!wasActive && activeInHierarchy)
                Engine.OnActivated(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(c);
            if (m_InScene)
            {
                Engine.Register(c);
                if (activeInHierarchy && c is MonoBehaviour && !Engine.s_Loading)
                    Engine.Awake((MonoBehaviour)c);
            }
            return c;
        }

        internal void AttachComponent(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            return m_Components.Where(c => !c.m_Destroyed && c is T).Cast<T>().ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            CollectInChildren(this, includeInactive, result);
            return result.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.m_ActiveSelf)
                return;
            foreach (Component c in go.m_Components)
                if (!c.m_Destroyed && c is T)
                    result.Add((T)(object)c);
            foreach (Transform child in go.m_Transform.m_Children)
                CollectInChildren(child.m_GameObject, includeInactive, result);
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy)
                    continue;
                Component c = t.m_GameObject.GetComponent(type);
                if (c != null)
                    return c;
            }
            return null;
        }

        public void BroadcastMessage(string methodName) { Messages.Broadcast(this, methodName, null, false); }

        public void BroadcastMessage(string methodName, object parameter) { Messages.Broadcast(this, methodName, parameter, true); }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in Engine.Roots())
                    if (root.m_ActiveSelf && root.name == parts[0])
                    {
                        Transform t = root.transform.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy)
                            return t.gameObject;
                    }
                return null;
            }
            return Engine.AllActiveObjects().FirstOrDefault(g => g.name == name);
        }

        /// <summary>
        /// An undefined tag simply gives null here; Unity throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.AllActiveObjects().FirstOrDefault(g => g.m_Tag == tag);
        }

        /// <summary>
        /// An undefined tag gives an empty array here; Unity throws for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.AllActiveObjects().Where(g => g.m_Tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject == null ? null : m_GameObject.m_Transform; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

        public override string name
        {
            get { return m_GameObject == null ? base.name : m_GameObject.name; }
            set { if (m_GameObject == null) base.name = value; else m_GameObject.name = value; }
        }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
        public void BroadcastMessage(string methodName) { m_GameObject.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object parameter) { m_GameObject.BroadcastMessage(methodName, parameter); }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal int m_Wait;           // 0: next frame, 1: game time, 2: end of frame, 3: another coroutine
        internal float m_ResumeTime;
        internal Coroutine m_WaitingOn;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_Stack.Push(routine);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
        internal Dictionary<string, Delegate> m_Messages;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
                return null;
            if (m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            m_Coroutines.Add(co);
            Engine.StartCoroutine(co);
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in m_Coroutines.ToList())
                if (co.m_Routine == routine)
                    Engine.StopCoroutine(co);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                Engine.StopCoroutine(routine);
        }

        public static void print(object message) { Debug.Log(message); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    // Finds and calls the messages a script declares (Awake, Update, OnTriggerEnter, BroadcastMessage targets),
    // private ones included, the most derived declaration first.
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            lock (s_Methods)
            {
                MethodInfo found;
                if (s_Methods.TryGetValue((type, name, argCount), out found))
                    return found;
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition);
                    if (found != null)
                        break;
                }
                s_Methods[(type, name, argCount)] = found;
                return found;
            }
        }

        internal static Action GetAction(MonoBehaviour mb, string name)
        {
            if (mb.m_Messages == null)
                mb.m_Messages = new Dictionary<string, Delegate>();
            Delegate d;
            if (!mb.m_Messages.TryGetValue(name, out d))
            {
                MethodInfo mi = Find(mb.GetType(), name, 0);
                // A message with a return value, such as an IEnumerator Start, gets a null
                // delegate here, so Call skips it; Unity runs a Start that returns IEnumerator as
                // a coroutine.
                d = mi == null || mi.ReturnType != typeof(void) ? null : Delegate.CreateDelegate(typeof(Action), mb, mi);
                mb.m_Messages[name] = d;
            }
            return (Action)d;
        }

        internal static Action<Collider> GetColliderAction(MonoBehaviour mb, string name)
        {
            if (mb.m_Messages == null)
                mb.m_Messages = new Dictionary<string, Delegate>();
            Delegate d;
            if (!mb.m_Messages.TryGetValue(name, out d))
            {
                MethodInfo mi = Find(mb.GetType(), name, 1);
                d = mi == null || mi.GetParameters()[0].ParameterType != typeof(Collider) ? null : Delegate.CreateDelegate(typeof(Action<Collider>), mb, mi);
                mb.m_Messages[name] = d;
            }
            return (Action<Collider>)d;
        }

        // Calls a script's message; an exception is written to standard error with the script's name
        // and the frame goes on, as in the engine.
        internal static void Call(MonoBehaviour mb, string name)
        {
            Action a = GetAction(mb, name);
            if (a == null)
                return;
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e, mb);
            }
        }

        internal static void Broadcast(GameObject go, string methodName, object parameter, bool hasParameter)
        {
            bool received = false;
            BroadcastTo(go, methodName, parameter, hasParameter, ref received);
            if (!received)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        private static void BroadcastTo(GameObject go, string methodName, object parameter, bool hasParameter, ref bool received)
        {
            if (!go.m_ActiveSelf)
                return;
            foreach (Component c in go.m_Components.ToList())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed)
                    continue;
                MethodInfo mi = null;
                object[] args = null;
                if (hasParameter)
                {
                    mi = Find(mb.GetType(), methodName, 1);
                    if (mi != null && (parameter == null ? !mi.GetParameters()[0].ParameterType.IsValueType : mi.GetParameters()[0].ParameterType.IsInstanceOfType(parameter)))
                        args = new[] { parameter };
                    else
                        mi = null;
                }
                if (mi == null)
                {
                    mi = Find(mb.GetType(), methodName, 0);
                    args = new object[0];
                }
                if (mi == null)
                    continue;
                received = true;
                try
                {
                    object ret = mi.Invoke(mb, args);
                    if (ret is IEnumerator)
                        mb.StartCoroutine((IEnumerator)ret);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e, mb);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToList())
                BroadcastTo(child.m_GameObject, methodName, parameter, hasParameter, ref received);
        }
    }
}
