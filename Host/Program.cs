// The start, in Unity's player's place: registers the level builders, loads level 0 and turns the
// commands typed on standard input (one a line) into frames and input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static void Main()
        {
            Levels.Register();
            Driver.LoadLevel(0);
            string line;
            while ((line = Console.ReadLine()) != null && Commands.Run(line) && !Driver.QuitRequested) { }
            Driver.Shutdown();
        }
    }

    public static class Commands
    {
        public const float Frame = 1f / 30f;

        /// <summary>Runs one typed command; false when the run should end.</summary>
        public static bool Run(string line)
        {
            // The first word picks the command, and rest keeps everything after it with inner
            // spaces intact, so "tap  Yes Button" gives the name "Yes Button".
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return true;
            string rest = line.Trim().Substring(w[0].Length).Trim();
            switch (w[0])
            {
                case "tap":
                    // The press and the release run on separate frames so the input sees both. If
                    // the object is not on screen, no frames run at all.
                    if (Down(rest)) { Driver.RunFrame(Frame); Driver.TouchUp(); Driver.RunFrame(Frame); }
                    break;
                case "down":
                    if (Down(rest)) Driver.RunFrame(Frame);
                    break;
                case "move":
                    // Expects two numbers in invariant format, as in "move 12.5 -40".
                    Driver.TouchMove(new Vector2(Number(w[1]), Number(w[2])));
                    Driver.RunFrame(Frame);
                    break;
                case "up":
                    Driver.TouchUp();
                    Driver.RunFrame(Frame);
                    break;
                case "key":
                    // The key name ignores case, so "key escape" gives KeyCode.Escape.
                    Driver.Key((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                    Driver.RunFrame(Frame);
                    break;
                case "tilt":
                    Driver.Tilt(Number(w[1]), Number(w[2]));
                    Driver.RunFrame(Frame);
                    break;
                case "wait":
                    Wait(Number(w[1]));
                    break;
                case "show":
                    Console.Write(Show());
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine("unknown command: " + w[0]);
                    break;
            }
            return true;
        }

        public static void Wait(float seconds)
        {
            // The small epsilon keeps float error from adding a frame. For 1 second, 1/(1/30)
            // comes out a hair over 30, and ceil(30.000001 - 0.001) is 30. For 0.05 seconds,
            // ceil(1.5 - 0.001) gives 2 frames; zero or less gives none.
            for (int i = 0; i < Mathf.CeilToInt(seconds / Frame - 0.001f); i++) Driver.RunFrame(Frame);
        }

        /// <summary>The level number and the text of every active, enabled sprite font, with its object's name.</summary>
        public static string Show()
        {
            var text = new System.Text.StringBuilder("level " + Application.loadedLevel + Environment.NewLine);
            // Objects inactive in the hierarchy and disabled fonts are skipped; each remaining
            // font adds one line.
            foreach (GameObject go in Driver.Objects)
                if (go.activeInHierarchy)
                    foreach (exSpriteFont font in go.GetComponents<exSpriteFont>())
                        if (font.enabled) text.AppendLine(go.name + ": " + font.text);
            return text.ToString();
        }

        static bool Down(string name)
        {
            GameObject go = Named(name);
            // A name that finds nothing and an object with no screen point both give the same
            // message, and the command is dropped.
            Vector2? at = go == null ? null : Driver.ScreenPointOf(go);
            if (at == null) { Console.WriteLine("not on screen: " + name); return false; }
            Driver.TouchDown(at.Value);
            return true;
        }

        /// <summary>The active object of that name; "NAME#N" is the N-th of several with one name.</summary>
        static GameObject Named(string name)
        {
            // For "Laser#2", n is 2 and the result is the second active object named "Laser" in
            // Driver.Objects order. A '#' followed by something that is not a number makes the
            // whole text one name for GameObject.Find.
            int at = name.LastIndexOf('#'), n;
            if (at < 0 || !int.TryParse(name.Substring(at + 1), out n)) return GameObject.Find(name);
            string plain = name.Substring(0, at);
            return Driver.Objects.Where(o => o.name == plain && o.activeInHierarchy).Skip(n - 1).FirstOrDefault();
        }

        /// <summary>
        /// The invariant culture makes "0.5" parse the same whatever the machine's locale.
        /// </summary>
        static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
    }
}
