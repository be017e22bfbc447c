/*
 * Runs a test game through a Host that writes into the shared Output writer. Do clears that writer
 * before it runs its commands, so the text it returns comes only from those commands. New clicks
 * the start-menu button named after the mode and waits 0.1 s. The lookup helpers find a scene
 * object by the end of its full slash-separated hierarchy path, then read its text, whether it is
 * on screen or whether it can be clicked.
 */
using System.IO;
using System.Linq;
using KingdomDefense;
using Player;
using UnityEngine;
using UnityEngine.UI;

namespace KingdomDefense.Tests
{
    // Starts the game through the player's scene and reads what is on it.
    internal class Game
    {
        public readonly StringWriter Output = new StringWriter();
        public readonly Host Host;

        public Game()
        {
            // Time.timeScale is static and survives between tests, so it is reset to 1 here.
            // Otherwise a 0 left by a paused game would freeze every wait in the new one.
            Time.timeScale = 1f;
            Host = new Host(Output);
        }

        public static Game New(GameLevelMode mode)
        {
            Game game = new Game();
            // The button name comes from the enum name, so GameLevelMode.Kid becomes "click
            // KidButton".
            game.Do("click " + mode + "Button");
            game.Do("wait 0.1");
            return game;
        }

        public GameManager Manager { get { return Host.Scene.GameManager; } }
        internal UIManager UI { get { return Host.Scene.UI; } }
        public PlayerScript Player { get { return Manager._player; } }

        // Runs commands and returns what the player printed for them.
        public string Do(params string[] commands)
        {
            Output.GetStringBuilder().Clear();
            foreach (string c in commands)
                Host.Execute(c);
            return Output.ToString();
        }

        public GameObject Find(string path)
        {
            // The match is on "/" plus the path, so "PauseButton" matches "/Canvas/PauseButton"
            // but not "/Canvas/MyPauseButton". The first object in SceneObjects order wins, and
            // the result is null when nothing matches.
            return Engine.SceneObjects().FirstOrDefault(g => Path(g).EndsWith("/" + path));
        }

        public string Text(string path)
        {
            GameObject go = Find(path);
            // Falls back to the first child's Text, as on a button whose label is a child object.
            return (go.GetComponent<Text>() ?? go.transform.GetChild(0).GetComponent<Text>()).text;
        }

        public bool Shown(string path) { return global::Player.Host.OnScreen(Find(path)); }

        public bool Interactable(string path) { return Find(path).GetComponent<Selectable>().interactable; }

        private static string Path(GameObject go)
        {
            // Walks up to the root, prepending each parent, so a Button under Panel under Canvas
            // gives "/Canvas/Panel/Button".
            string path = "/" + go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
                path = "/" + t.gameObject.name + path;
            return path;
        }
    }
}
