// Console host: plays the Unity engine's part for the game and no more. It puts the game's start
// (MergeKingdomMain) on a GameObject "Main", runs the player loop frame by frame, and feeds it an
// input script (a file named as the argument, else standard input), one command a line:
//   frames N               run N frames (1/30 s each)
//   tap X Y                press the mouse at screen pixel (X, Y) for a frame, release it the next
//   drag X1 Y1 X2 Y2       press at 1, move to 2 over a few frames, release at 2
//   click NAME             invoke onClick of the active Button on the active GameObject NAME
//   pause / resume         send OnApplicationPause(true / false)
//   screen                 print the active scene objects: path, screen position, UI text
//   quit                   send OnApplicationQuit and stop
// Screen pixels have their origin at the bottom left (Screen.width x Screen.height). Every command
// but frames and quit ends with one frame (for tap and drag, the release frame). Blank lines and
// lines starting with # are skipped. At the end of the script quit is sent if it was not.
// The script starts once the game has built its world (the A/B boot flow may take a while on a
// slow machine), as a player's first touch comes after the loading screen.
// Exit code 1 when the script cannot be read, 2 when the world is not built within WorldTimeout.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BrataRen.MergeKingdom;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        private const float FrameTime = 1f / 30f;
        private const int DragSteps = 5;
        private static readonly TimeSpan WorldTimeout = TimeSpan.FromSeconds(120);

        public static int Main(string[] args)
        {
            string[] lines;
            try
            {
                lines = args.Length > 0 ? File.ReadAllLines(args[0]) : Console.In.ReadToEnd().Split('\n');
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("host: cannot read the input script: " + e.Message);
                return 1;
            }

            var main = new GameObject("Main").AddComponent<MergeKingdomMain>();
            var loading = System.Diagnostics.Stopwatch.StartNew();
            do
            {
                RunFrame();
            }
            while (main.systems == null && loading.Elapsed < WorldTimeout);
            if (main.systems == null)
            {
                Console.Error.WriteLine("host: the game did not build its world within " + WorldTimeout.TotalSeconds + " s");
                PlayerLoop.SendApplicationQuit();
                return 2;
            }

            bool quit = false;
            foreach (string rawLine in lines)
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                Console.Out.WriteLine("> " + line);
                try
                {
                    quit = Execute(line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
                }
                catch (FormatException)
                {
                    Console.Out.WriteLine("host: bad arguments: " + line);
                }
                catch (IndexOutOfRangeException)
                {
                    Console.Out.WriteLine("host: missing arguments: " + line);
                }
                if (quit)
                {
                    break;
                }
            }
            if (!quit)
            {
                PlayerLoop.SendApplicationQuit();
            }
            return 0;
        }

        // True when the script asked to quit.
        private static bool Execute(string[] words)
        {
            switch (words[0])
            {
                case "frames":
                    int count = int.Parse(words[1], CultureInfo.InvariantCulture);
                    for (int i = 0; i < count; i++)
                    {
                        RunFrame();
                    }
                    return false;

                case "tap":
                    Vector3 tapAt = ScreenPoint(words[1], words[2]);
                    Input.SetMouse(tapAt, true);
                    RunFrame();
                    Input.SetMouse(tapAt, false);
                    RunFrame();
                    return false;

                case "drag":
                    Vector3 from = ScreenPoint(words[1], words[2]);
                    Vector3 to = ScreenPoint(words[3], words[4]);
                    Input.SetMouse(from, true);
                    RunFrame();
                    for (int step = 1; step <= DragSteps; step++)
                    {
                        Input.SetMouse(from + (to - from) * ((float)step / DragSteps), true);
                        RunFrame();
                    }
                    Input.SetMouse(to, false);
                    RunFrame();
                    return false;

                case "click":
                    Click(words[1]);
                    RunFrame();
                    return false;

                case "pause":
                case "resume":
                    Guarded(() => PlayerLoop.SendApplicationPause(words[0] == "pause"));
                    RunFrame();
                    return false;

                case "screen":
                    PrintScreen();
                    RunFrame();
                    return false;

                case "quit":
                    Guarded(PlayerLoop.SendApplicationQuit);
                    return true;

                default:
                    Console.Out.WriteLine("host: unknown command: " + words[0]);
                    return false;
            }
        }

        private static Vector3 ScreenPoint(string x, string y)
        {
            return new Vector3(float.Parse(x, CultureInfo.InvariantCulture), float.Parse(y, CultureInfo.InvariantCulture), 0f);
        }

        // Frames run in real time, so the game's web requests get the time they take.
        private static void RunFrame()
        {
            Guarded(() => PlayerLoop.RunFrame(FrameTime));
            System.Threading.Thread.Sleep((int)(FrameTime * 1000));
        }

        // A game exception is printed and the host goes on.
        private static void Guarded(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static void Click(string name)
        {
            Button button = PlayerLoop.SceneObjects
                .Where(gameObject => gameObject.name == name && gameObject.activeInHierarchy)
                .OrderBy(PathOf, StringComparer.Ordinal)
                .Select(gameObject => gameObject.GetComponent<Button>())
                .FirstOrDefault(candidate => candidate != null && candidate.isActiveAndEnabled);
            if (button == null)
            {
                Console.Out.WriteLine("host: no active button named " + name);
                return;
            }
            Guarded(button.onClick.Invoke);
        }

        // One line per active scene object, sorted by path: path (x, y) "text".
        private static void PrintScreen()
        {
            Camera camera = Camera.main;
            var rows = new List<string>();
            foreach (GameObject gameObject in PlayerLoop.SceneObjects)
            {
                if (!gameObject.activeInHierarchy)
                {
                    continue;
                }
                Vector3 onScreen = camera.WorldToScreenPoint(gameObject.transform.position);
                string row = string.Format(CultureInfo.InvariantCulture, "{0} ({1}, {2})", PathOf(gameObject),
                    (int)Math.Round(onScreen.x), (int)Math.Round(onScreen.y));
                Text text = gameObject.GetComponent<Text>();
                if (text != null)
                {
                    row += " \"" + text.text + "\"";
                }
                rows.Add(row);
            }
            rows.Sort(StringComparer.Ordinal);
            Console.Out.WriteLine("screen: " + rows.Count + " objects at frame " + Time.frameCount);
            foreach (string row in rows)
            {
                Console.Out.WriteLine("  " + row);
            }
        }

        private static string PathOf(GameObject gameObject)
        {
            Transform parent = gameObject.transform.parent;
            return parent == null ? gameObject.name : PathOf(parent.gameObject) + "/" + gameObject.name;
        }
    }
}
