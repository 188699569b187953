using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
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

        /// <summary>From the lobby to the game scene's loading panel: the start button, the capsule
        /// machine (one spin), Go.</summary>
        public static void ToLoadingPanel()
        {
            Do("tap StartBut");
            Do("tap RotateBut");
            Do("wait 5");
            Do("tap GoBut");
            Do("wait 9");
        }

        /// <summary>From the lobby into a run: the loading panel, the cut scene, until the first
        /// enemies come.</summary>
        public static void IntoRun()
        {
            ToLoadingPanel();
            Do("tap PlayBut");
            Do("wait 14");
        }

        /// <summary>A run on saved data of these "key=value" lines, up to its first enemies.</summary>
        public static void StartRun(params string[] savedData)
        {
            StartOnSavedData(savedData);
            IntoRun();
            Xunit.Assert.True(XGameRuleManager.instance.isPlaying);
        }

        /// <summary>Puts round (one of the scene's rounds) first in the intro level and starts the
        /// run again from the pause window, so that the new run begins with it.</summary>
        public static void RestartWith(XGameRound round)
        {
            XGameRuleManager.instance.m_roundLevel[0].m_roundData[0].m_round = round;
            Do("key escape");
            Do("tap AgainBut");
            Do("tap YesBut");
        }

        /// <summary>The words shown over the living enemies, as the screen shows them.</summary>
        public static string[] Words(string screen)
        {
            return Regex.Matches(screen, @"^XGameRuleManager/[^/\n]+/Ref/Question/text: ([A-Za-z]+)$", RegexOptions.Multiline)
                .Cast<Match>().Select(m => m.Groups[1].Value.ToLowerInvariant()).ToArray();
        }

        /// <summary>The number that the screen shows at path (thousands separators left out).</summary>
        public static float Value(string screen, string path)
        {
            Match m = Regex.Match(screen, Regex.Escape(path) + @": ([\d.,]+)");
            Xunit.Assert.True(m.Success, path + " not on screen");
            return float.Parse(m.Groups[1].Value.Replace(",", ""), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Taps the buy button of the shown store row named itemName (every row's button
        /// is named "BuyBut") and waits for the points service to answer.</summary>
        public static void Buy(string itemName)
        {
            XStoreListItem row = UnityEngine.Object.FindObjectsOfType<XStoreListItem>()
                .Single(r => r.gameObject.activeInHierarchy && r.m_name.Text == itemName);
            Host.Tap(row.m_buyBut);
            Do("wait 0.2");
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
