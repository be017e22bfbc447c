// Stand-in for the Unity engine's player loop: the scene, the frame (Start, FixedUpdate, triggers,
// Update, coroutines, LateUpdate, end of frame, destruction), coroutines and game time.
// Engine.Step is the call a host or a test makes to run one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        private static readonly List<GameObject> s_Roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> s_ToStart = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<float, Object>> s_TimedDestroy = new List<KeyValuePair<float, Object>>();
        private static readonly List<Object> s_FrameDestroy = new List<Object>();
        private static readonly List<ITicking> s_Ticking = new List<ITicking>();
        private static float s_FixedTime;
        // The script whose Awake runs now: scripts it adds start before it, as the game's code expects.
        private static MonoBehaviour s_Awakening;

        // The host's hook for Application.LoadLevel: it builds the scene again.
        public static Action SceneLoader;
        // Raised by Application.Quit.
        public static Action QuitRequested;

        internal static bool s_Loading;
        internal static bool s_PendingLoad;

        // Builds a scene as the engine loads one: every object and field first, then Awake for all.
        public static void LoadScene(Action build)
        {
            s_Loading = true;
            try
            {
                build();
            }
            finally
            {
                s_Loading = false;
            }
            foreach (GameObject root in s_Roots.ToList())
                AwakeTree(root);
        }

        // Removes every scene object and resets the clock; static fields of the scripts keep their values.
        public static void ClearScene()
        {
            // Every root is destroyed here, including any that Unity would keep across a level
            // load through DontDestroyOnLoad.
            foreach (GameObject root in s_Roots.ToList())
                MarkDestroyed(root);
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_ToStart.Clear();
            s_Coroutines.Clear();
            s_TimedDestroy.Clear();
            s_FrameDestroy.Clear();
            s_Ticking.Clear();
            Physics.Reset();
            Time.s_TimeSinceLevelLoad = 0f;
        }

        // Runs one frame of dt seconds of real time, as the engine's player loop does.
        public static void Step(float dt = FrameTime)
        {
            float scaled = dt * Time.timeScale;
            Time.s_Time += scaled;
            Time.s_TimeSinceLevelLoad += scaled;
            Time.s_DeltaTime = scaled;
            // smoothDeltaTime is simply this frame's scaled delta, whereas Unity smooths it over
            // recent frames.
            Time.s_SmoothDeltaTime = scaled;

            RunStarts();

            // Fixed steps in game time, each followed by the physics step and its trigger messages.
            s_FixedTime += scaled;
            // The number of fixed steps per frame has no cap here, whereas Unity limits it through
            // Time.maximumDeltaTime. A long dt therefore runs every step it covers: 0.1 s gives
            // five steps.
            while (s_FixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                s_FixedTime -= Time.fixedDeltaTime;
                Time.s_DeltaTime = Time.fixedDeltaTime;
                Time.s_InFixed = true;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                    if (Runs(mb))
                        Messages.Call(mb, "FixedUpdate");
                Time.s_InFixed = false;
                Time.s_DeltaTime = scaled;
                Physics.Simulate(Time.fixedDeltaTime);
            }
            Time.s_DeltaTime = scaled;

            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (Runs(mb))
                    Messages.Call(mb, "Update");

            ResumeCoroutines(0);
            ResumeCoroutines(1);

            foreach (ITicking t in s_Ticking.ToArray())
                if (((Component)t).m_Destroyed)
                    s_Ticking.Remove(t);
                else if (((Component)t).m_GameObject.activeInHierarchy)
                    t.Tick(scaled);

            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (Runs(mb))
                    Messages.Call(mb, "LateUpdate");

            // OnGUI is called once per frame here, whereas Unity calls it once for each GUI event,
            // so often several times a frame.
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (Runs(mb))
                    Messages.Call(mb, "OnGUI");

            Input.EndFrame();
            ResumeCoroutines(2);

            // Destruction waits until after the end-of-frame coroutines have run. In Unity,
            // destroyed objects are gone before rendering, and so before WaitForEndOfFrame
            // resumes.
            for (int i = s_TimedDestroy.Count - 1; i >= 0; i--)
                if (s_TimedDestroy[i].Key <= Time.s_Time)
                {
                    s_FrameDestroy.Add(s_TimedDestroy[i].Value);
                    s_TimedDestroy.RemoveAt(i);
                }
            List<Object> toDestroy = s_FrameDestroy.ToList();
            s_FrameDestroy.Clear();
            foreach (Object o in toDestroy)
                DestroyNow(o);

            if (s_PendingLoad)
            {
                s_PendingLoad = false;
                ClearScene();
                if (SceneLoader != null)
                    SceneLoader();
            }
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return mb.m_Started && !mb.m_Destroyed && mb.m_Enabled && mb.m_GameObject.activeInHierarchy;
        }

        private static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                List<MonoBehaviour> pending = s_ToStart.ToList();
                s_ToStart.Clear();
                foreach (MonoBehaviour mb in pending)
                {
                    if (mb.m_Destroyed || mb.m_Started)
                        continue;
                    if (!mb.m_Enabled || !mb.m_Awoken || !mb.m_GameObject.activeInHierarchy)
                    {
                        s_ToStart.Add(mb);
                        continue;
                    }
                    mb.m_Started = true;
                    any = true;
                    Messages.Call(mb, "Start");
                }
            }
        }

        internal static IEnumerable<GameObject> Roots() { return s_Roots.ToList(); }

        internal static IEnumerable<GameObject> AllActiveObjects()
        {
            foreach (GameObject root in s_Roots.ToList())
                foreach (GameObject go in ActiveTree(root))
                    yield return go;
        }

        private static IEnumerable<GameObject> ActiveTree(GameObject go)
        {
            if (!go.m_ActiveSelf || go.m_Destroyed)
                yield break;
            yield return go;
            foreach (Transform child in go.m_Transform.m_Children.ToList())
                foreach (GameObject g in ActiveTree(child.m_GameObject))
                    yield return g;
        }

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.m_Transform.m_Children.ToList())
                foreach (GameObject g in Tree(child.m_GameObject))
                    yield return g;
        }

        // Every live object of the scene, active or not (for the host).
        public static IEnumerable<GameObject> SceneObjects()
        {
            return s_Roots.ToList().SelectMany(Tree).Where(g => !g.m_Destroyed);
        }

        internal static void AddRoot(GameObject go)
        {
            if (!s_Roots.Contains(go))
                s_Roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) { s_Roots.Remove(go); }

        // A prefab's object put under a scene object (or the reverse) joins (or leaves) the scene.
        internal static void MoveIntoScene(GameObject go, bool inScene)
        {
            foreach (GameObject g in Tree(go).ToList())
            {
                g.m_InScene = inScene;
                if (inScene)
                    foreach (Component c in g.m_Components)
                        Register(c);
            }
            if (inScene && go.activeInHierarchy)
                AwakeTree(go);
        }

        internal static void Register(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !s_Behaviours.Contains(mb))
            {
                s_Behaviours.Add(mb);
                int adder = s_Awakening == null ? -1 : s_ToStart.IndexOf(s_Awakening);
                s_ToStart.Insert(adder < 0 ? s_ToStart.Count : adder, mb);
            }
            Collider col = c as Collider;
            if (col != null)
                Physics.Register(col);
            ITicking tick = c as ITicking;
            if (tick != null && !s_Ticking.Contains(tick))
            {
                s_Ticking.Add(tick);
                if (c.m_GameObject.activeInHierarchy)
                    tick.Activated();
            }
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (mb.m_Awoken || mb.m_Destroyed)
                return;
            mb.m_Awoken = true;
            MonoBehaviour outer = s_Awakening;
            s_Awakening = mb;
            Messages.Call(mb, "Awake");
            s_Awakening = outer;
        }

        // Awake for every not yet awoken script of an active tree, parent first, in component order.
        internal static void AwakeTree(GameObject go)
        {
            if (s_Loading || !go.m_ActiveSelf || go.m_Destroyed)
                return;
            foreach (Component c in go.m_Components.ToList())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                    Awake(mb);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToList())
                AwakeTree(child.m_GameObject);
        }

        internal static void OnActivated(GameObject go)
        {
            if (!s_Loading)
                AwakeTree(go);
            foreach (GameObject g in Tree(go).ToList())
                if (g.activeInHierarchy)
                    foreach (Component c in g.m_Components.ToList())
                        if (c is ITicking)
                            ((ITicking)c).Activated();
        }

        // A deactivated object's scripts lose their coroutines, as in the engine.
        internal static void OnDeactivated(GameObject go)
        {
            foreach (GameObject g in Tree(go))
                foreach (Component c in g.m_Components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                        foreach (Coroutine co in mb.m_Coroutines.ToList())
                            StopCoroutine(co);
                }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t <= 0f)
            {
                if (!s_FrameDestroy.Contains(obj))
                    s_FrameDestroy.Add(obj);
            }
            else
                s_TimedDestroy.Add(new KeyValuePair<float, Object>(Time.s_Time + t, obj));
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
                return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.m_Transform.m_Parent != null)
                    go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
                else
                    s_Roots.Remove(go);
                MarkDestroyed(go);
                return;
            }
            Component c = obj as Component;
            if (c != null && !(c is Transform))
            {
                if (c.m_GameObject != null)
                    c.m_GameObject.m_Components.Remove(c);
                MarkComponentDestroyed(c);
                return;
            }
            obj.m_Destroyed = true;
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (GameObject g in Tree(go).ToList())
            {
                g.m_Destroyed = true;
                foreach (Component c in g.m_Components)
                    MarkComponentDestroyed(c);
            }
        }

        /// <summary>
        /// No OnDisable or OnDestroy message is sent to a destroyed script here, unlike Unity,
        /// which sends both.
        /// </summary>
        private static void MarkComponentDestroyed(Component c)
        {
            c.m_Destroyed = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                foreach (Coroutine co in mb.m_Coroutines.ToList())
                    StopCoroutine(co);
                s_Behaviours.Remove(mb);
                s_ToStart.Remove(mb);
            }
            Collider col = c as Collider;
            if (col != null)
                Physics.Unregister(col);
        }

        internal static void StartCoroutine(Coroutine co)
        {
            s_Coroutines.Add(co);
            Advance(co);
        }

        internal static void StopCoroutine(Coroutine co)
        {
            co.m_Done = true;
            co.m_Owner.m_Coroutines.Remove(co);
            s_Coroutines.Remove(co);
        }

        // Resumes the coroutines that wait for: 0 the next frame, 1 game time or another coroutine, 2 the end of the frame.
        private static void ResumeCoroutines(int phase)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done)
                    continue;
                bool ready;
                switch (co.m_Wait)
                {
                    case 0: ready = phase == 0; break;
                    case 1: ready = phase == 1 && Time.s_Time >= co.m_ResumeTime - 1e-5f; break;
                    case 2: ready = phase == 2; break;
                    default: ready = phase == 1 && co.m_WaitingOn.m_Done; break;
                }
                if (ready)
                    Advance(co);
            }
        }

        private static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy)
                {
                    StopCoroutine(co);
                    return;
                }
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, co.m_Owner);
                    StopCoroutine(co);
                    return;
                }
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        StopCoroutine(co);
                        return;
                    }
                    continue;
                }
                // Only IEnumerator, WaitForSeconds, WaitForEndOfFrame and Coroutine are told
                // apart. Any other value, null included, waits one frame, whereas Unity resumes a
                // WaitForFixedUpdate after the next fixed step.
                object y = top.Current;
                if (y is IEnumerator)
                {
                    co.m_Stack.Push((IEnumerator)y);
                    continue;
                }
                if (y is WaitForSeconds)
                {
                    co.m_Wait = 1;
                    co.m_ResumeTime = Time.s_Time + ((WaitForSeconds)y).m_Seconds;
                }
                else if (y is WaitForEndOfFrame)
                    co.m_Wait = 2;
                else if (y is Coroutine)
                {
                    co.m_Wait = 3;
                    co.m_WaitingOn = (Coroutine)y;
                }
                else
                    co.m_Wait = 0;
                return;
            }
        }
    }

    // Engine components whose state runs with game time (animations, sounds, particles).
    internal interface ITicking
    {
        void Tick(float dt);
        void Activated();
    }

    public static class Time
    {
        internal static float s_Time;
        internal static float s_DeltaTime;
        internal static float s_SmoothDeltaTime;
        internal static float s_TimeSinceLevelLoad;
        internal static bool s_InFixed;
        private static float s_TimeScale = 1f;

        public static float time { get { return s_Time; } }
        public static float deltaTime { get { return s_DeltaTime; } }
        public static float smoothDeltaTime { get { return s_SmoothDeltaTime; } }
        /// <summary>
        /// The value is fixed at 0.02 and has no setter, whereas Unity lets scripts set
        /// fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float timeSinceLevelLoad { get { return s_TimeSinceLevelLoad; } }
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0f ? 0f : value; } }
    }

    public static class Debug
    {
        /// <summary>
        /// These write to standard error, marking warnings and errors only by a text prefix, rather
        /// than to Unity's console.
        /// </summary>
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }

        public static void LogException(Exception exception, Object context)
        {
            Console.Error.WriteLine("Exception in " + (context == null ? "?" : context.GetType().Name + " on " + context.name) + ": " + exception);
        }

        /// <summary>
        /// This prints the ray's values instead of drawing a line in the Scene view as Unity does.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
            Console.Error.WriteLine("DrawRay " + start + " " + dir + " " + color);
        }
    }
}
