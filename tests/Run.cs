using System;
using System.IO;
using System.Linq;
using Play;
using UnityEngine;

namespace Tests
{
    /// <summary>A start of the game for a test: its own saved data, fixed draws, and the screen
    /// output kept to be read.</summary>
    public static class Run
    {
        public static StringWriter Screen;

        /// <summary>Starts the game as the host does; with keepPrefs the saved data of the last
        /// start stays (a restart).</summary>
        public static void Start(bool keepPrefs = false, int seed = 1)
        {
            if (!keepPrefs) Environment.SetEnvironmentVariable("GAME_PREFS", Path.GetTempFileName());
            Environment.SetEnvironmentVariable("GAME_SEED", seed.ToString());
            Screen = new StringWriter();
            Engine.Output = Screen;
            Host.Start();
        }

        /// <summary>Starts the game on saved data of these "key=value" lines after a finished
        /// tutorial (so that a run is a normal one) and waits for the lobby.</summary>
        public static void StartOnSavedData(params string[] lines)
        {
            string prefs = Path.GetTempFileName();
            File.WriteAllLines(prefs, new[] { "version=3", "tutorial=1" }.Concat(lines));
            Environment.SetEnvironmentVariable("GAME_PREFS", prefs);
            Start(keepPrefs: true);
            Do("wait 8");
        }

        /// <summary>From the lobby into a run: the start button, the capsule machine (one spin),
        /// the loading panel, the cut scene, until the first enemies come.</summary>
        public static void IntoRun()
        {
            Do("tap StartBut");
            Do("tap RotateBut");
            Do("wait 5");
            Do("tap GoBut");
            Do("wait 9");
            Do("tap PlayBut");
            Do("wait 14");
        }

        /// <summary>Ends the program as a phone does (pause, quit, save).</summary>
        public static void End() { Host.End(); }

        /// <summary>Runs one host command and returns what it printed.</summary>
        public static string Do(string command)
        {
            int from = Screen.GetStringBuilder().Length;
            Host.Command(command);
            return Screen.ToString().Substring(from);
        }
    }
}
