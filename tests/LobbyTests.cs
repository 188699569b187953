/*
 * Boots the program in the test engine and walks the lobby through its screen dump: the logo, then
 * the menu with the saved coins, each page button showing only its page, the quit popup's Yes and
 * No, and a lobby reloaded so that it opens at the store. Other tests check that coins and scores
 * read from the saved data survive a restart. Each test reads state either from the text that
 * "look" returns, one line per object path and its text, or straight from XMain's common data.
 * Some edit the prefs file named by GAME_PREFS, or change the current culture and put it back in a
 * finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The boot to the lobby (J1), the lobby's pages and the quit popup (J2), and the
    /// coins of the saved data shown there (J21).</summary>
    public class LobbyTests
    {
        [Fact]
        public void BootShowsTheLogoThenTheLobbyMenuWithTheCoins()
        {
            Run.Start();
            // The logo is looked for in the output of a half-second wait joined with a look, so a
            // logo that shows only during that wait still counts.
            Assert.Contains("Main/Logo/Title: A typing shooter", Run.Do("wait 0.5") + Run.Do("look"));

            // After eight more seconds the logo has given way to the lobby scene, which is loaded
            // under the name S100.
            Run.Do("wait 8");
            string screen = Run.Do("look");
            Assert.Equal("S100", Application.loadedLevelName);
            Assert.DoesNotContain("Logo", screen);
            Assert.Contains("MenuManager/TopBar/Coins: 2500", screen);
            Assert.Contains("MenuManager/Pages/MenuPage/StartBut/Label: Start", screen);
            Assert.DoesNotContain("ScorePage", screen);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void EachPageButtonShowsOnlyItsPageAndYesOnTheQuitPopupEndsTheProgram()
        {
            Run.Start();
            Run.Do("wait 8");

            Run.Do("tap ScoreBut");
            string scores = Run.Do("look");
            Assert.Contains("ScorePanel/List/ScoreListItem(Clone)/Score: 1.00 Mile", scores);
            Assert.DoesNotContain("MenuPage", scores);

            Run.Do("tap StoreBut");
            string store = Run.Do("look");
            Assert.Contains("StoreListItem(Clone)/Name: Rifle Ammo", store);
            Assert.Contains("MenuManager/Pages/StorePage/Coins: 2500", store);
            Assert.DoesNotContain("ScorePage", store);

            Run.Do("tap CreditBut");
            string credits = Run.Do("look");
            Assert.Contains("MenuManager/Pages/CreditPage/Title: CREDITS", credits);
            Assert.DoesNotContain("StorePage", credits);

            Run.Do("tap MenuBut");
            Assert.Contains("MenuPage/StartBut/Label: Start", Run.Do("look"));
            // The fan page opens in the Facebook app, which takes the player away: no web page
            // besides.
            string opened = Run.Do("tap FBPageBut") + Run.Do("wait 1.5");
            Assert.Contains("[open] fb://profile/", opened);
            Assert.DoesNotContain("[open] https://", opened);

            Run.Do("key escape");
            Assert.Contains("Main/QuitWindow/Panel/Message: Are you sure you want to quit the game?", Run.Do("look"));
            Run.Do("tap YesBut");
            Run.Do("wait 0.1");
            // Yes ends the program: a quit is requested, and within 0.1 seconds the camera tagged
            // GameGUI1Camera is gone along with the GUI.
            Assert.True(Engine.QuitRequested);
            Assert.Null(GameObject.FindGameObjectWithTag("GameGUI1Camera"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void NoOnTheQuitPopupKeepsTheLobbyGoing()
        {
            Run.Start();
            Run.Do("wait 8");
            Run.Do("key escape");
            Run.Do("tap NoBut");
            Run.Do("wait 1");

            Assert.False(Engine.QuitRequested);
            string screen = Run.Do("look");
            Assert.DoesNotContain("QuitWindow", screen);
            // The camera still being there after No shows that the lobby was not torn down, and a
            // page tap still answering shows that input goes on.
            Assert.NotNull(GameObject.FindGameObjectWithTag("GameGUI1Camera"));
            Run.Do("tap CreditBut");
            Assert.Contains("CreditPage/Title: CREDITS", Run.Do("look"));
        }

        [Fact]
        public void CoinsChangedInTheSavedDataShowOnTheNextStart()
        {
            Run.Start();
            Run.Do("wait 8");
            Run.End();
            // GAME_PREFS names the prefs file that Run.End leaves behind; the coin line is edited
            // from coin=2500 to coin=4321, and keepPrefs makes the next start read that file, so
            // the top bar shows 4321.
            string prefs = Environment.GetEnvironmentVariable("GAME_PREFS");
            string saved = File.ReadAllText(prefs);
            Assert.Contains("coin=2500", saved);
            File.WriteAllText(prefs, saved.Replace("coin=2500", "coin=4321"));

            Run.Start(keepPrefs: true);
            Run.Do("wait 8");
            Assert.Contains("MenuManager/TopBar/Coins: 4321", Run.Do("look"));
        }

        [Fact]
        public void TheScorePageListsTheSavedScoresBestFirstWithTheirRanks()
        {
            Run.StartOnSavedData("lscore=1.25,7.50,3.00");
            Run.Do("tap ScoreBut");
            string screen = Run.Do("look");

            // Each match captures an icon digit, a rank such as No.1 and the score in miles; saved
            // as 1.25,7.50,3.00, the rows must come out best first, so 7.50 is No.1 and 1.25 is
            // No.3.
            MatchCollection rows = Regex.Matches(screen, @"ScoreIcon(\d)\(Clone\)/Rank: (No\.\d+)\n.*Score: ([\d.]+) Mile");
            Assert.Equal(3, rows.Count);
            Assert.Equal(new[] { "No.1 7.50", "No.2 3.00", "No.3 1.25" },
                new[] { rows[0], rows[1], rows[2] }.Select(m => m.Groups[2].Value + " " + m.Groups[3].Value));
        }

        /// <summary>On a phone whose language writes a decimal comma the saved scores read as
        /// they were written, and are written back the same.</summary>
        [Fact]
        public void SavedScoresReadAndWriteTheSameInALanguageWithADecimalComma()
        {
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            // A copy of the invariant culture with a decimal comma and a dot for grouping stands
            // for such a phone; culture-sensitive float parsing under it reads "7.50" as 750, so
            // the best score must still come out as 7.5.
            System.Globalization.CultureInfo comma = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
            comma.NumberFormat.NumberDecimalSeparator = ",";
            comma.NumberFormat.NumberGroupSeparator = ".";
            System.Globalization.CultureInfo.CurrentCulture = comma;
            try
            {
                // Ten scores in rising order with dot decimals; after Run.End the prefs file must
                // hold the same text, followed by a newline.
                string scores = "0.10,0.20,0.30,0.40,0.50,0.60,0.70,1.25,3.00,7.50";
                Run.StartOnSavedData("lscore=" + scores);
                Assert.Equal(7.5f, XMain.instance.commonData.score.bestScore);
                Run.End();
                Assert.Contains("lscore=" + scores + "\n", File.ReadAllText(Environment.GetEnvironmentVariable("GAME_PREFS")));
            }
            finally
            {
                // Putting the culture back in finally keeps the comma culture from reaching later
                // tests when an assertion fails.
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void BackFromARunTheLobbyOpensAtTheStoreAndItsCoinTextsFollowTheCoins()
        {
            Run.Start();
            Run.Do("wait 8");
            // Setting m_startPage to 2 before switching to the lobby makes the new lobby open on
            // the store page, and pageBtn[2] being set shows that its page button follows.
            XMain.instance.m_startPage = 2;
            XMain.instance.SwitchToScene(XMain.Scene.Lobby);
            Run.Do("wait 1");

            string screen = Run.Do("look");
            Assert.Contains("StorePage/Title: GENERAL STORE", screen);
            Assert.DoesNotContain("MenuPage", screen);
            Assert.True(UnityEngine.Object.FindObjectOfType<XMenuManager>().pageBtn[2].Value);

            // The menu of the first lobby is gone; only the new one hears the change.
            XMain.instance.commonData.coin -= 500;
            screen = Run.Do("look");
            // From the 2500 the lobby started with, taking 500 must show 2000 in both the top bar
            // and the store page's coin text.
            Assert.Contains("MenuManager/TopBar/Coins: 2000", screen);
            Assert.Contains("MenuManager/Pages/StorePage/Coins: 2000", screen);
            Assert.Empty(Engine.Errors);
        }
    }
}
