// Stand-in for the Unity engine's platform members: input (set by the host), screen, application,
// immediate-mode GUI, Android and web access (neither is on this machine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    // Input as the host sets it for the coming frame; button-down and button-up last one frame.
    public static class Input
    {
        private static bool s_Held;
        private static bool s_Down;
        private static bool s_Up;
        private static Touch[] s_Touches = new Touch[0];

        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
        public static bool GetMouseButton(int button) { return button == 0 && s_Held; }

        // For the host: press or release the left button at a screen point.
        public static void SetMouseButton(bool pressed)
        {
            if (pressed && !s_Held)
                s_Down = true;
            if (!pressed && s_Held)
                s_Up = true;
            s_Held = pressed;
        }

        // For the host: the touches of the coming frame.
        public static void SetTouches(params Touch[] touches) { s_Touches = touches ?? new Touch[0]; }

        internal static void EndFrame()
        {
            s_Down = false;
            s_Up = false;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class Application
    {
        public static bool runInBackground { get; set; }

        // At the end of the frame the scene is built again through the host; static fields keep their values.
        public static void LoadLevel(int index)
        {
            Engine.s_PendingLoad = true;
        }

        public static void Quit()
        {
            if (Engine.QuitRequested != null)
                Engine.QuitRequested();
        }
    }

    public class GUIStyle
    {
        public string name { get; private set; }
        public static implicit operator GUIStyle(string str) { return new GUIStyle { name = str }; }
    }

    [Serializable]
    public class GUIContent
    {
        public string text { get; set; }
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
    }

    public sealed class GUILayoutOption
    {
    }

    // Immediate-mode GUI: nothing is drawn; the host presses a button by its text for the next OnGUI call.
    public static class GUILayout
    {
        private static readonly HashSet<string> s_Pressed = new HashSet<string>();

        public static void Press(string text) { s_Pressed.Add(text); }

        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }

        public static bool Button(GUIContent content, params GUILayoutOption[] options)
        {
            return content != null && s_Pressed.Remove(content.text ?? "");
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        public T GetStatic<T>(string fieldName)
        {
            throw new InvalidOperationException("There is no Android runtime here.");
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }

    // No network is reached here: a request ends at once with an error.
    public class WWW
    {
        public WWW(string url) { }
        public string error { get { return "No network is reachable from here."; } }
    }
}

namespace UnityEngine.SceneManagement
{
    // The scripts import this namespace but use nothing of it.
    public struct Scene
    {
    }
}
