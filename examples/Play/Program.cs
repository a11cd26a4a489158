using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// Does the engine's part: starts the game server stand-in (unless GAME_SERVER_URL names a
    /// server), loads the login scene, runs frames and reads the player's commands from standard
    /// input, one a line: type PATH TEXT, click PATH, wait SECONDS, show [PATH], quit.
    /// </summary>
    public static class Program
    {
        const float FrameStep = 0.05f;   // game time of one frame, in seconds; a frame takes as long in real time

        static readonly Stopwatch realTime = Stopwatch.StartNew();
        static double frameDue;          // real time, in seconds, when the next frame may start

        public static void Main()
        {
            GameServer.StandInServer server = null;
            if (Environment.GetEnvironmentVariable("GAME_SERVER_URL") == null)
            {
                server = GameServer.StandInServer.Start(0);
                Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
            }
            if (Environment.GetEnvironmentVariable("CONNECTION_CHECK_URL") == null)
                Environment.SetEnvironmentVariable("CONNECTION_CHECK_URL", Environment.GetEnvironmentVariable("GAME_SERVER_URL"));

            Engine.RegisterScene("Logi", LogiScene.Build);
            Engine.RegisterScene("characterCreate", CharacterCreateScene.Build);
            Engine.RegisterScene("test1", MainScene.Build);
            Engine.LoadScene("Logi");

            string line;
            do
            {
                Frames(3);
                line = Console.ReadLine();
                if (line == null || line.Trim() == "quit") break;
                try { Run(line.Trim()); }
                catch (Exception e) { Console.WriteLine("error: " + e.Message); }
            } while (true);

            server?.Stop();
        }

        static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Behind (the host waited for a command): no catching up.
                frameDue = Math.Max(frameDue, realTime.Elapsed.TotalSeconds);
                Engine.Frame(FrameStep);
                frameDue += FrameStep;
                int sleep = (int)Math.Ceiling((frameDue - realTime.Elapsed.TotalSeconds) * 1000);
                if (sleep > 0) Thread.Sleep(sleep);
            }
        }

        static void Run(string line)
        {
            if (line == "" || line.StartsWith("#")) return;
            string[] words = line.Split(' ', 2);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "type": Type(rest); break;
                case "click": Click(rest); break;
                case "wait": Wait(rest); break;
                case "show": Show(rest); break;
                default: Console.WriteLine("error: unknown command: " + words[0]); break;
            }
        }

        /// <summary>
        /// The active object at PATH: the first segment names a root object of the scene, the rest
        /// is found under it with Transform.Find.
        /// </summary>
        static GameObject Find(string path)
        {
            string[] parts = path.Split('/', 2);
            foreach (var root in Engine.Roots.ToArray())
            {
                if (root.name != parts[0] || !root.activeInHierarchy) continue;
                if (parts.Length == 1) return root;
                Transform t = root.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            Console.WriteLine("error: no active object at " + path);
            return null;
        }

        static void Type(string rest)
        {
            string[] words = rest.Split(' ', 2);
            GameObject go = Find(words[0]);
            if (go == null) return;
            InputField field = go.GetComponent<InputField>();
            if (field == null) { Console.WriteLine("error: no input field at " + words[0]); return; }
            string text = words.Length > 1 ? words[1] : "";
            Engine.Run(() => field.text = text);
        }

        /// <summary>A tap: pointer down and click handlers of the object, then its button binding.</summary>
        static void Click(string path)
        {
            GameObject go = Find(path);
            if (go == null) return;
            Input.SimulateMouseDown();
            bool handled = false;
            foreach (var c in go.GetComponents<MonoBehaviour>())
                if (c is IPointerDownHandler down && c.enabled) { handled = true; Engine.Run(() => down.OnPointerDown(new PointerEventData())); }
            foreach (var c in go.GetComponents<MonoBehaviour>())
                if (c is IPointerClickHandler click && c.enabled) { handled = true; Engine.Run(() => click.OnPointerClick(new PointerEventData())); }
            foreach (var b in go.GetComponents<Button>())
                if (b.onClick != null && b.enabled) { handled = true; Engine.Run(b.onClick); }
            if (!handled) Console.WriteLine("error: nothing to click at " + path);
        }

        static void Wait(string rest)
        {
            if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0)
            {
                Console.WriteLine("error: wait needs a number of seconds");
                return;
            }
            Frames((int)Math.Ceiling(seconds / FrameStep - 0.001));
        }

        static void Show(string path)
        {
            Console.WriteLine("scene: " + Engine.SceneName);
            if (path != "")
            {
                GameObject go = Find(path);
                if (go != null) Show(go, path);
                return;
            }
            foreach (var root in Engine.Roots.ToArray())
                if (root.activeInHierarchy) Show(root, root.name);
        }

        /// <summary>Prints every active, enabled Text and InputField under go, skipping disabled canvases.</summary>
        static void Show(GameObject go, string path)
        {
            Canvas canvas = go.GetComponent<Canvas>();
            if (canvas != null && !canvas.enabled) return;

            InputField field = go.GetComponent<InputField>();
            Text text = go.GetComponent<Text>();
            if (field != null && field.enabled)
                Print(path, field.textComponent != null ? field.textComponent.text : field.text);
            else if (text != null && text.enabled && !IsFieldText(go, text))
                Print(path, text.text);

            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject child = go.transform.GetChild(i).gameObject;
                if (child.activeSelf) Show(child, path + "/" + child.name);
            }
        }

        // The Text that shows an input field's text is printed as the field's line.
        static bool IsFieldText(GameObject go, Text text)
        {
            Transform parent = go.transform.parent;
            InputField field = parent != null ? parent.gameObject.GetComponent<InputField>() : null;
            return field != null && field.textComponent == text;
        }

        static void Print(string path, string text)
        {
            Console.WriteLine(path + ": " + (text ?? "").Replace("\n", "\\n"));
        }
    }
}
