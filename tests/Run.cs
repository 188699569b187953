using System;
using System.IO;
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
