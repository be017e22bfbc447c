// Stand-in for the Unity engine's player: runs the game's frames and turns typed commands into the player's
// clicks, taps, holds, drags and pinches; after each command it prints every on-screen text that changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using KingdomDefense;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public class Host
    {
        private readonly TextWriter _out;
        private Dictionary<Text, string> _shown = new Dictionary<Text, string>();

        public GameScene Scene { get; private set; }
        public bool Quit { get; private set; }

        public Host(TextWriter output)
        {
            _out = output;
            Engine.SceneLoader = () => Scene = GameScene.Build();
            Engine.QuitRequested = () => Quit = true;
            Engine.ClearScene();
            Scene = GameScene.Build();
            Engine.Step();
            PrintChanged();
        }

        // Runs one typed command; false when the program should end.
        public bool Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return !Quit;
            try
            {
                switch (words[0])
                {
                    case "click": Click(string.Join(" ", words.Skip(1))); break;
                    case "type": Type(words[1], string.Join(" ", words.Skip(2))); break;
                    case "tap": Press(Number(words[1]), Number(words[2]), 0f); break;
                    case "hold": Press(Number(words[1]), Number(words[2]), Number(words[3])); break;
                    case "drag": Drag(Number(words[1]), Number(words[2])); break;
                    case "pinch": Pinch(Number(words[1])); break;
                    case "wait": Wait(Number(words[1])); break;
                    case "screen": _shown.Clear(); break;
                    case "world": World(); break;
                    case "quit": Quit = true; return false;
                    default: _out.WriteLine("Unknown command: " + words[0]); break;
                }
            }
            catch (IndexOutOfRangeException)
            {
                _out.WriteLine("Missing a value: " + line);
            }
            catch (FormatException)
            {
                _out.WriteLine("Not a number: " + line);
            }
            PrintChanged();
            return !Quit;
        }

        private static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        public void Wait(float seconds)
        {
            // Unity's player moves time on in real time; here it moves only in whole frames of
            // Engine.FrameTime, so the seconds are rounded to a frame count: with a FrameTime of
            // 0.02, wait 0.5 runs 25 frames, and wait 0.01 gives 0.5, which Math.Round takes to 0,
            // so no frame runs.
            int frames = (int)Math.Round(seconds / Engine.FrameTime);
            for (int i = 0; i < frames && !Quit; i++)
                Engine.Step();
        }

        private static string PathOf(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
                path = t.gameObject.name + "/" + path;
            return path;
        }

        // On screen: the object is active and the canvas it is drawn on is enabled.
        public static bool OnScreen(GameObject go)
        {
            if (!go.activeInHierarchy)
                return false;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                Canvas canvas = t.GetComponent<Canvas>();
                if (canvas != null)
                    return canvas.enabled;
            }
            return true;
        }

        private GameObject Control(string name)
        {
            List<GameObject> found = Scene.Handlers.Keys.Where(g => g && (g.name == name || PathOf(g).EndsWith("/" + name))).ToList();
            return found.FirstOrDefault(OnScreen) ?? found.FirstOrDefault();
        }

        public void Click(string name)
        {
            GameObject go = Control(name);
            if (go == null)
            {
                _out.WriteLine("No button named " + name);
                return;
            }
            Selectable selectable = go.GetComponent<Selectable>();
            if (!OnScreen(go) || selectable == null || !selectable.interactable)
            {
                _out.WriteLine(name + " cannot be clicked now");
                return;
            }
            Toggle toggle = selectable as Toggle;
            if (toggle != null)
                toggle.isOn = !toggle.isOn;
            // Does by hand what Unity's input module does when a Selectable is pressed.
            EventSystem.current.SetSelectedGameObject(go);
            Call(go);
            Engine.Step();
        }

        public void Type(string name, string text)
        {
            GameObject go = Control(name);
            InputField field = go == null ? null : go.GetComponent<InputField>();
            if (field == null || !OnScreen(go) || !field.interactable)
            {
                _out.WriteLine(name + " cannot take text now");
                return;
            }
            field.text = text;
            Call(go);
            Engine.Step();
        }

        private void Call(GameObject go)
        {
            try
            {
                Scene.Handlers[go]();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e, go);
            }
        }

        // Presses the map at the world point (x, 0, z) through the current camera and releases it after
        // the given game time (the next frame for a tap); a point off the screen or behind the camera is refused.
        public void Press(float x, float z, float seconds)
        {
            Vector3 point = GameManager.S_CurrentCamera.WorldToScreenPoint(new Vector3(x, 0, z));
            if (point.z <= 0f || point.x < 0f || point.x > Screen.width || point.y < 0f || point.y > Screen.height)
            {
                _out.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1} is not on screen now", x, z));
                return;
            }
            Input.mousePosition = point;
            // Does by hand what Unity's input module does when a press lands on no UI: it clears
            // the current selection.
            EventSystem.current.SetSelectedGameObject(null);
            Input.SetMouseButton(true);
            Engine.Step();
            Wait(seconds);
            Input.SetMouseButton(false);
            Engine.Step();
        }

        private static Touch Finger(Vector2 position, Vector2 delta, TouchPhase phase)
        {
            return new Touch { position = position, deltaPosition = delta, deltaTime = Engine.FrameTime, phase = phase };
        }

        // One finger drags (dx, dy) screen pixels over a few frames.
        public void Drag(float dx, float dy)
        {
            const int steps = 5;
            Vector2 pos = new Vector2(Screen.width / 2f, Screen.height / 2f);
            Vector2 step = new Vector2(dx / steps, dy / steps);
            Touch(Finger(pos, Vector2.zero, TouchPhase.Began));
            for (int i = 0; i < steps; i++)
            {
                pos = pos + step;
                Touch(Finger(pos, step, TouchPhase.Moved));
            }
            Touch(Finger(pos, Vector2.zero, TouchPhase.Ended));
            Input.SetTouches();
        }

        // Two fingers move d pixels apart (negative: together) over a few frames.
        public void Pinch(float d)
        {
            const int steps = 5;
            Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
            Vector2 step = new Vector2(d / steps / 2f, 0);
            Vector2 a = centre - new Vector2(100, 0), b = centre + new Vector2(100, 0);
            for (int i = 0; i < steps; i++)
            {
                a = a - step;
                b = b + step;
                // Unity, simulating the mouse from touches, keeps the mouse position on the first
                // finger; this sets it the same way by hand.
                Input.mousePosition = a;
                Input.SetTouches(Finger(a, Vector2.zero - step, TouchPhase.Moved), Finger(b, step, TouchPhase.Moved));
                Engine.Step();
            }
            Input.SetTouches();
            Engine.Step();
        }

        private static void Touch(Touch touch)
        {
            Input.mousePosition = touch.position;
            Input.SetTouches(touch);
            Engine.Step();
        }

        private void World()
        {
            foreach (GameObject go in Engine.SceneObjects().Where(g => g.activeInHierarchy))
            {
                GameBaseUnitScript unit = go.GetComponent<GameBaseUnitScript>();
                if (unit == null || GameBaseUnitScript.IsDead(go))
                    continue;
                Vector3 p = go.transform.position;
                _out.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1:F1} {2:F1} {3:F0}/{4}", go.name, p.x, p.z, unit._currentHealth, unit._maxHealth));
            }
        }

        // Prints each on-screen text that is new or changed since the last command.
        private void PrintChanged()
        {
            Dictionary<Text, string> now = new Dictionary<Text, string>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                Text text = go.GetComponent<Text>();
                if (text == null || !OnScreen(go))
                    continue;
                now[text] = text.text;
                string before;
                if (_shown.TryGetValue(text, out before) ? before == text.text : text.text.Length == 0)
                    continue;
                _out.WriteLine(PathOf(go) + ": " + text.text.Replace("\r", "").TrimEnd('\n').Replace("\n", "\n    "));
            }
            _shown = now;
        }
    }
}
